using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules the jobs rest on: texts, answers from the server, card moves, voice packets.
public class RuleTests
{
	[Fact]
	public void TextFallsBackToEnglishAndEveryTableHoldsEveryText()
	{
		int nLast = (int)csText.Type.OPT_MOVE_DBLCLICK;
		foreach (string[] txt in new string[][] { csTextEN.txt, csTextKO.txt, csTextJA.txt, csTextCN.txt, csTextTW.txt, csTextRU.txt })
			Assert.True(txt.Length > nLast);
		csLocale.setLocale(csLocale.Language.DE);
		Assert.Equal(csTextEN.txt[(int)csText.Type.OK], csText.get(csText.Type.OK));
		csLocale.setLocale(csLocale.Language.KO);
		Assert.Equal(csTextKO.txt[(int)csText.Type.OK], csText.get(csText.Type.OK));
		csLocale.setLocale(csLocale.Language.EN);
	}
}
