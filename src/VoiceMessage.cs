// A voice clip that arrived from another player.
public class VoiceMessage
{
	public int		idFrom;
	public byte[]	pcm;

	public VoiceMessage( int idFrom, byte[] pcm )
	{
		this.idFrom = idFrom;
		this.pcm = pcm;
	}
}
