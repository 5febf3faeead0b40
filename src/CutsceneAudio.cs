using UnityEngine;

public class CutsceneAudio : Script 
{	
	public float startTime;
	public float endTime;
	
	public Interpolation fadeinType;
	public Interpolation fadeoutType;
	
	public float fadeinTime;
	public float fadeoutTime;
	
	public string startTimerelativeTo;
	
	float sceneTime;
	float startVolume;
	
	bool audioStarted = false;
	bool relativeTargetReady = false;
	
	CutsceneHandler cutsceneHandler;
	
	void Awake()
	{
		sceneTime = Time.time;
		fadeinTime = fadeinTime == 0? 0.1f : fadeinTime;			//Do not allow zero fadetime
		fadeoutTime = fadeoutTime == 0? 0.1f : fadeoutTime;
		startVolume = Audio.volume;
		Audio.volume = 0;				//Start Muted
		
		if(startTimerelativeTo != null && startTimerelativeTo != string.Empty)
			cutsceneHandler = (CutsceneHandler) FindObjectOfType(typeof(CutsceneHandler));
	}
	
	void Update ()
	{
		if(!relativeTargetReady && cutsceneHandler != null)
		{
			//Check if should restart / set timer
			if(cutsceneHandler.previousTarget.name == startTimerelativeTo)
			{
				sceneTime = Time.time;
				relativeTargetReady = true;
			}
			
			return;
		}
	
		//Check if within range for begin audio
		if(Time.time >= sceneTime + startTime)
		{
			//Start playback once
			if(!audioStarted)
			{
				Audio.Play();
				audioStarted = true;
			}
			
			float progress = (Time.time - sceneTime - startTime) / fadeinTime;
			Audio.volume = Interpolate.Get(Audio.volume, startVolume, progress, fadeinType);
		}
		
		//Check if ouside of range for endtime
		if(Time.time >= sceneTime + endTime)
		{
			float progress = (Time.time - sceneTime - endTime) / fadeoutTime;
			Audio.volume = Interpolate.Get(startVolume, 0, progress, fadeoutType);
			
			//Cut audio
			if(progress >= 1)
			{
				Audio.Stop();
			}
		}
	}
}
