using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules the game rests on: texts, answers from the server, card moves, voice packets.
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

	static csCard Card(csBoard board, int nType, int position, bool bFaceUp)
	{
		csCard c = new GameObject("Card").AddComponent<csCard>();
		c.card = c.transform;
		c.gameObject.AddComponent<MeshRenderer>();
		c.SetType(nType);
		c.position = position;
		c.Flip(bFaceUp);
		board.cards[position].Add(c);
		return c;
	}

	[Fact]
	public void MovesFollowRankAndPileRules()
	{
		Host.Reset();
		csBoard board = new GameObject("Board").AddComponent<csBoard>();
		Card(board, 20, 0, false);
		Card(board, 3, 0, true);		// a 4 on a hidden card
		Card(board, 16, 1, true);		// a 4 alone
		Card(board, 30, 2, false);		// a hidden top
		Card(board, 0, 10, true);		// an ace across
		Card(board, 29, 11, true);		// a 4 across
		Card(board, 4, 5, true);		// a 5 on the floor
		Card(board, 25, 6, true);		// a king on the floor
		csRuleSpeed rule = new csRuleSpeed(board);
		rule.update();

		Assert.True(rule.isValidMove(0, 5));	// 4 onto 5
		Assert.True(rule.isValidMove(10, 6));	// ace onto king
		Assert.False(rule.isValidMove(0, 6));
		Assert.True(rule.isValidMove(0, 1));	// equal rank within a hand
		Assert.False(rule.isValidMove(11, 0));	// equal rank across
		Assert.True(rule.isValidMove(2, 2));	// a hidden top flips in place
		Assert.False(rule.isValidMove(2, 5));
		Assert.False(rule.isValidMove(0, 0));
		Assert.True(rule.isValidMove(0, 3));	// off a pile onto an empty slot
		Assert.False(rule.isValidMove(1, 3));	// the bottom card stays

		// a search asked for while one runs is dropped: the first side's move reaches the first caller
		Vector3 first = Vector3.zero;
		bool bSecond = false;
		ManualResetEvent release = new ManualResetEvent(false);
		rule.doAI(csRuleSpeed.HAN, v => { first = v; release.WaitOne(); });
		rule.doAI(csRuleSpeed.CHO, v => bSecond = true);
		release.Set();
		while (rule.thinking != null)
			Thread.Sleep(1);
		Assert.False(bSecond);
		Assert.InRange(first.y, 0, 4);
	}

	[Fact]
	public void VoiceReadsTheHeaderTheRecorderWrites()
	{
		Host.Reset();
		Host.AddPrefab("UI/VoiceMessage", () => { GameObject go = new GameObject("VoiceMessage"); go.AddComponent<AudioSource>(); return go; });
		AudioClip clip = AudioClip.Create("mic", 400, 1, 4000, false, false);
		float[] data = new float[400];
		for (int i = 0; i < data.Length; i++)
			data[i] = 0.1f * Mathf.Sin(i * 0.3f);
		clip.SetData(data, 0);
		csVoiceRecord rec = new GameObject("Voice").AddComponent<csVoiceRecord>();
		typeof(csVoiceRecord).GetField("m_clip", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rec, clip);
		byte[] pcm = (byte[])typeof(csVoiceRecord).GetMethod("GetDoubleDensity", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rec, null);

		AudioClip heard = csVoice.Create(pcm).audio.clip;
		Assert.Equal(1, heard.channels);
		Assert.Equal(4000, heard.frequency);
		Assert.Equal(400, heard.samples);
		pcm[2] = 1;		// the same bytes as one byte a sample: every byte makes a sample
		float[] bytes = new float[800];
		csVoice.Create(pcm).audio.clip.GetData(bytes, 0);
		Assert.DoesNotContain(0f, bytes.Skip(10));
		Assert.True(csVoice.Create(new byte[7]) == null);
	}
}
