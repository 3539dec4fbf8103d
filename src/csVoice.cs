/*
 * Turns a received voice packet into a short-lived GameObject carrying an AudioClip, returning
 * null when the packet is too short or its header is bad. The packet starts with an 8-byte header,
 * as written by csVoiceRecord: Int16 channels, Int16 bytes per sample (1 or 2) and Int32
 * frequency.
 */
using UnityEngine;
using System;

public class csVoice : csMobileHelper
{
	public	static	GameObject	Create( Byte[] pcmdata )
	{
		if( pcmdata == null || pcmdata.Length < 2*sizeof(Int16) + sizeof(Int32) )
			return	null;
		
		int		Pos = 0;
		int		iChl, iFreq = 0, iSize;
		
		iChl = BitConverter.ToInt16( pcmdata, Pos );
		Pos	+= sizeof(Int16);
		iSize = BitConverter.ToInt16( pcmdata, Pos );
		Pos += sizeof(Int16);
		iFreq = BitConverter.ToInt32( pcmdata, Pos );
		Pos += sizeof(Int32);
		
		if( iChl < 1 || iFreq <= 0 )
			return	null;
		
		int		payload = pcmdata.Length - Pos;
		// One-byte samples need at least one payload byte, two-byte samples at least two.
		if( iSize == 1 ? payload < 1 : payload < 2 )
			return	null;
		
		float[]		data;
		if( iSize == 1 )
		{
			float	g = 0;
			data = new float[pcmdata.Length-Pos];
			
			for( int i=0; i<data.Length; ++i, ++Pos )
			{
				float f = pcmdata[Pos] / 127.0f;
				
				// Averaging each sample with the previous output smooths the signal; a byte of 127
				// after g=0 gives 0.5.
				g = (g+f) / 2;
				data[i] = g;
			}				
		}
		else
		{
			data = new float[(pcmdata.Length-Pos)/2];
			float		times = 0.99999f;
			float		MIN_GAIN = 0.00036137f;
			float		gain = 0;
			
			for( int i=0; i<data.Length; ++i, Pos+=2 )
			{
				// Scaling by scaleFactor undoes the sender's quantizing, then a 2.4273 boost is
				// clamped to [-1,1].
				float	fx = (float) BitConverter.ToInt16(pcmdata, Pos) / csVoiceRecord.scaleFactor;
				fx	*= 2.4273f;
				if( fx < -1.0f	)	fx = -1.0f;
				if( fx > 1.0f	)	fx = 1.0f;
				float	xx = Mathf.Abs(fx);
				gain = gain * times + xx * (1 - times);
				
				// Gain is a slow average of magnitude; while it stays under MIN_GAIN, quiet
				// samples are cut to 0.206 of their level.
				data[i] = gain < MIN_GAIN ? fx * 0.206f : fx;
			}
		}
		
		GameObject	gameObject = (GameObject)Instantiate( Resources.Load("UI/VoiceMessage") );
		
		AudioClip	clip = AudioClip.Create( "netchat", data.Length / iChl, iChl, iFreq, false, false);
		clip.SetData( data, 0 );
		
		gameObject.audio.clip = clip;
		
		// The object is destroyed once the clip's duration has passed.
		Destroy( gameObject, clip.length );
		return	gameObject;
	}
}
