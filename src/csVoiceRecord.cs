/*
 * Records a short voice clip when its button is clicked, then sends it over the network, or plays
 * it locally when not connected. OnClick picks a microphone once through FindRecordCap, Record
 * starts capture and stamps tmRecord, and Update animates the display until RecordTime passes,
 * then calls OnRecorded. On Android, base64 chunks fed to OnAndroidRecording build a ready-made
 * packet that OnAndroidRecordEnd sends in place of the microphone clip.
 */
using UnityEngine;
using System;

public class csVoiceRecord : csMobileHelper
{
	public GameObject mDisplay = null;
	public int RecordTime = 1;
	public int SampleFreq = 4000;
	/// <summary>
	/// Shared with csVoice so 16-bit samples are scaled the same way on both ends.
	/// </summary>
	public	static	int		scaleFactor = Int16.MaxValue;
	
	string m_micSelected;
	AudioClip m_clip = null;
	/// <summary>
	/// Time capture started; zero means idle, which OnClick and Update rely on.
	/// </summary>
	float tmRecord = 0;
	Color oldColor;
	Transform	cube;
	byte[]	androidPCM = null;
	int	posPCM = -1;

	public override void Start ()
	{
		cube = mDisplay.transform.FindChild( "cube" );
		
		if( cube )	oldColor = cube.renderer.materials[0].color;
		
		if( Microphone.devices.Length == 0 )
		{
			gameObject.SetActive(false);
			return;
		}		
	}
	void Record()
	{		
		if (m_clip) Destroy(m_clip);
		m_clip = null;
		
		try
		{		
			// Non-looping capture of RecordTime seconds; a failed start leaves tmRecord at zero,
			// so no recording is shown.
			m_clip = Microphone.Start(m_micSelected, false, RecordTime, SampleFreq);
		}
		catch
		{
			m_clip = null;
		}
		
		if (m_clip)
		{
			tmRecord = Time.time;
		}
		else
		{
			tmRecord = 0;
		}
	}

	void	OnAndroidRecording( string base64Data )
	{
		if( androidPCM == null )
		{
			// Created on the first chunk, with room for RecordTime seconds of 16-bit mono plus the
			// header; for example, 1 s at 4000 Hz gives 8008 bytes.
			androidPCM = new byte[RecordTime*2*SampleFreq + 8];
			posPCM = 0;			
			BitConverter.GetBytes( (Int16) 1 ).CopyTo( androidPCM, 0 );
			posPCM += sizeof(short);
			BitConverter.GetBytes( (Int16) 2 ).CopyTo( androidPCM, posPCM );
			posPCM += sizeof(short);
			BitConverter.GetBytes( SampleFreq ).CopyTo( androidPCM, posPCM );
			posPCM += sizeof(int);
		}
		
		Byte[]	tmp = System.Convert.FromBase64String( base64Data );
		// Chunks must fit in the remaining space, since CopyTo throws when they would run past the
		// end.
		tmp.CopyTo( androidPCM, posPCM );
		posPCM += tmp.Length;
	}
	void	OnAndroidRecordEnd()
	{
		OnRecorded();
		
		// Clearing it makes the next recording start a fresh buffer and header, and lets
		// OnRecorded fall back to the microphone clip.
		androidPCM = null;
	}
	void	OnRecorded()
	{
		mDisplay.GetComponent<csButton>().Rotate = true;
		mDisplay.transform.localScale = Vector3.one;
		
		cube.renderer.materials[0].color = oldColor;
		
		if (m_clip!=null) Microphone.End(m_micSelected);
		
		if( csGame.net != null && csGame.net.isConnected() )
		{
			Byte[]	pcm;
			
			if( androidPCM != null )
			{
				// The Android buffer is sent at its full size; any bytes past posPCM stay zero.
				pcm = androidPCM;
			}
			else
			{
				pcm = GetDoubleDensity();
			}
			csGame.net.Talk( 0, csGame.my.RID, csNetwork.ContentsType.Audio, pcm, false );
		}
		else
		if (m_clip!=null && m_clip.isReadyToPlay)
		{
			audio.clip = m_clip;
			audio.Play();
		}
		
		tmRecord = 0;
	}
	
	Byte[]	GetDoubleDensity()
	{
		float[]	data = new float[m_clip.samples];	m_clip.GetData( data, 0 );
		
		byte[]	rawData = new byte[2*data.Length+8];
		int		Pos = 0;
		
		BitConverter.GetBytes( (Int16) m_clip.channels ).CopyTo( rawData, 0 );
		Pos	+= sizeof(Int16);
		BitConverter.GetBytes( (Int16) 2 ).CopyTo( rawData, Pos );
		Pos += sizeof(Int16);
		BitConverter.GetBytes( m_clip.frequency ).CopyTo( rawData, Pos );
		Pos += sizeof(Int32);		
		
		float		times = 0.9999f;
		float		MIN_GAIN = 0.000136137f;
		float		gain = 0;

		for( int i=0; i<data.Length; ++i )
		{
			float	fx = data[i];
			// Boosted before clamping and quantizing; for example, 0.1 becomes 0.5892, stored as
			// Int16 19306.
			fx	*= 5.892f;
			if( fx < -1.0f )	fx = -1.0f;
			if( fx > 1.0f )		fx = 1.0f;
			float	xx = Mathf.Abs(fx);
			
			gain = gain * times + xx * (1 - times);
			// Same low-level gate as on the receiving side, with a faster average (times 0.9999)
			// and a stronger cut.
			fx = gain < MIN_GAIN ? fx * 0.1697f : fx;
			byte[]	bytes = BitConverter.GetBytes( (Int16)(fx * scaleFactor) );
			
			bytes.CopyTo( rawData, Pos );
			Pos += sizeof(Int16);
		}
		
		return	rawData;
	}
	Byte[]	GetSingleDensity()
	{
		float[]	data = new float[m_clip.samples];	m_clip.GetData( data, 0 );
		
		byte[]	rawData = new byte[data.Length+8];
		int		Pos = 0;
		
		BitConverter.GetBytes( (Int16) m_clip.channels ).CopyTo( rawData, 0 );
		Pos	+= sizeof(Int16);
		BitConverter.GetBytes( (Int16) 1 ).CopyTo( rawData, Pos );
		Pos += sizeof(Int16);
		BitConverter.GetBytes( m_clip.frequency ).CopyTo( rawData, Pos );
		Pos += sizeof(Int32);
		
		for( int i=0; i<data.Length; ++i )
		{
			rawData[i+Pos] = (byte) (Mathf.Clamp(data[i], -1.0f, 1.0f) * 127.0f);
		}
		
		return	rawData;
	}
	
	void FindRecordCap( int recFreq )
	{		
		if( Microphone.devices.Length == 0 )
		{
			gameObject.SetActive(false);
			return;
		}
		
		int	minFreq, maxFreq, CapFreq;
		int	nBestFreq = int.MaxValue;
		
		foreach( string s in Microphone.devices )
		{
			Microphone.GetDeviceCaps( s, out minFreq, out maxFreq );
			// A 0/0 range means the device accepts any frequency, so the requested rate is used
			// unchanged.
			if( minFreq == 0 && maxFreq == 0 )
			{
				minFreq = recFreq;
				maxFreq = recFreq;
			}
			
			CapFreq = recFreq;
			if( minFreq > recFreq )	CapFreq = minFreq;
			if( maxFreq < recFreq )	CapFreq = maxFreq;
			
			// Keeps the device whose clamped rate is nearest the request; for example, asking 4000
			// of an 8000–48000 device yields 8000.
			if( Mathf.Abs(recFreq - nBestFreq) > Mathf.Abs(recFreq - CapFreq) )
			{
				nBestFreq = CapFreq;
				
				SampleFreq = CapFreq;
				m_micSelected = s;
				
				if( SampleFreq == recFreq )	break;
			}			
		}
		
		Record();
	}
	public override void Update ()
	{
		if( mDisplay == null )	
			return;
		if (tmRecord > 0)
		{
			if( Time.time >= tmRecord+RecordTime )
			{
				if (m_clip != null) 
					OnRecorded();
			}
			else	
			{	
				// Scale falls linearly from 1 to 0 over RecordTime, so it is 0.5 halfway through,
				// and Rotate stays true only while the scale is exactly one.
				mDisplay.transform.localScale = Vector3.one * Mathf.Lerp(1, 0, (Time.time-tmRecord)/RecordTime );
				mDisplay.GetComponent<csButton>().Rotate = (mDisplay.transform.localScale == Vector3.one);
				
				cube.renderer.materials[0].color = Color.red;
				return;
			}
		}
	}
	public override void OnClick (csButton button)
	{
		// Clicks during a recording are ignored, and the first click selects a microphone before
		// recording.
		if (tmRecord != 0)	return;
		
		if( m_micSelected == null )
			FindRecordCap( SampleFreq );
		else
		if (!Microphone.IsRecording(m_micSelected))		Record();		
	}	
}
