/*
 * Runs the victory ceremony screen. Start fills the title with the player's victory count. Button
 * 999 returns to the level, and Update plays a sound whenever a firework particle system gains
 * particles.
 */
using UnityEngine;

public class csCeremony : csMobileHelper {
	public ParticleSystem	Tail;
	public ParticleSystem	Bomb;
	public ParticleSystem	Cracker;
	public Transform		title;
	public Transform		info;
	private int nTail = 0;
	private int nBomb = 0;
	private int nCracker = 0;

	public override void Start () {
		base.Start();

		setText(title, string.Format(csText.get(csText.Type.VICTORY_CEREMONY), csGame.my.Victory));
		setText (info, csText.get (csText.Type.VICTORY_INFO));
	}
	
	public override bool	OnClick (int idButton, object param) {
		switch (idButton) {
		case 999:
			csGame.ReturnLevel ();
			return true;
		default:
			break;
		}
		
		return base.OnClick (idButton, param);
	}

	public override void Update () {
		if (bEffect) {
			if (nTail < Tail.particleCount)
				Tail.gameObject.audio.Play();
			nTail = Tail.particleCount;

			if (nBomb < Bomb.particleCount)
				Bomb.gameObject.audio.Play();
			nBomb = Bomb.particleCount;

			// The previous cracker count is raised by 10 first, so only a jump of more than 10
			// particles counts. Example: 20 before and 35 now gives 30 < 35, so the sound plays.
			// It restarts only if silent or more than 0.1 s in.
			if ((nCracker += 10) < Cracker.particleCount && (!Cracker.gameObject.audio.isPlaying || Cracker.gameObject.audio.time > .1f))
				Cracker.gameObject.audio.Play();
			nCracker = Cracker.particleCount;
		}
	}
}
