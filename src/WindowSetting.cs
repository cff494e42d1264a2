/*
 * Settings window for three sound switches, a rules panel and screen resolution. Start places each
 * switch graphic on the side matching its GameCenter flag and flips its TweenPosition endpoints so
 * the tween runs from that side. CheckSoundSetting copies the same flags into the toggles, and the
 * Switch methods forward toggle changes to SoundManager. SetScreenResolution parses a popup value
 * such as "1280x720" with StringToAnyTypeArray.
 */
using UnityEngine;

public class WindowSetting : MonoBehaviour 
{
	public UIToggle musicTog;
	public UIToggle soundEffTog;
	public UIToggle soundBulletTog;
	public UIPopupList popList;
	public UIToggle fullScreenTog;
	
	public GameObject musicSwitch;
	public GameObject soundEffectSwitch;
	public GameObject soundBulletSwitch;

	public GameObject windowBook;

	// Use this for initialization
	void Start () {

		// When the flag is on the knob sits at x 60; when it is off, at x -60.
		musicSwitch.transform.localPosition = !GameCenter.soundMusicOn?new Vector3(-60,0,0):new Vector3(60,0,0);
		// Multiplying from and to by -1 when the flag is off mirrors the tween; for example, a
		// from value at x 60 becomes x -60.
		musicSwitch.GetComponent<TweenPosition>().from *= GameCenter.soundMusicOn?1:-1;
		musicSwitch.GetComponent<TweenPosition>().to *= GameCenter.soundMusicOn?1:-1;

		soundEffectSwitch.transform.localPosition = !GameCenter.soundEffectOn?new Vector3(-60,0,0):new Vector3(60,0,0);
		soundEffectSwitch.GetComponent<TweenPosition>().from *= GameCenter.soundEffectOn?1:-1;
		soundEffectSwitch.GetComponent<TweenPosition>().to *= GameCenter.soundEffectOn?1:-1;

		soundBulletSwitch.transform.localPosition = !GameCenter.soundBulletOn?new Vector3(-60,0,0):new Vector3(60,0,0);
		soundBulletSwitch.GetComponent<TweenPosition>().from *= GameCenter.soundBulletOn?1:-1;
		soundBulletSwitch.GetComponent<TweenPosition>().to *= GameCenter.soundBulletOn?1:-1;
	}

	// 背景音乐开关
	public void SwitchMusicChange()
	{
		if(musicTog.value)
			SoundManager.getInstance().SoundMusicSwitch(true);
		else
			SoundManager.getInstance().SoundMusicSwitch(false);	
	}
	// 打击音效开关
	public void SwitchSoundEffectChange()
	{
		if(soundEffTog.value)
			SoundManager.getInstance().SoundEffectSwitch(true);
		else
			SoundManager.getInstance().SoundEffectSwitch(false);
	}
	// 发炮音效开关
	public void SwitchSoundBulletChange()
	{
		if(soundBulletTog.value)
			SoundManager.getInstance().SoundBulletSwitch(true);
		else
			SoundManager.getInstance().SoundBulletSwitch(false);
	}
	//窗口打开时，检测当前音乐设定，并且对应显示。
	public void CheckSoundSetting()
	{
		musicTog.value = GameCenter.soundMusicOn;
		soundEffTog.value = GameCenter.soundEffectOn;
		soundBulletTog.value = GameCenter.soundBulletOn;
	}

	// 调出规则界面
	public void openWindowBook()
	{
		windowBook.SetActive(true);
	}
	// 关闭规则界面
	public void closeWindowBook()
	{
		windowBook.SetActive(false);
	}
	// 设置屏幕分辨率
	public void SetScreenResolution()
	{
		// "1280x720" splits into "1280" and "720". In full screen these parts are ignored and the
		// current display resolution is used instead.
		string[] screenSize = StringToAnyTypeArray<string>(popList.value, 'x');

		if(fullScreenTog.value)
			Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height, true);
		else
			Screen.SetResolution(System.Convert.ToInt32(screenSize[0]),System.Convert.ToInt32(screenSize[1]), false);
		
	}

	//分割LIST里的数据
	public static T[] StringToAnyTypeArray<T>(string source, char split)
	{
		// A null or empty source yields null rather than an empty array.
		if (string.IsNullOrEmpty(source))
			return null;
		
		string[] parts = source.Split(split);
		T[] anyTypeArray = new T[parts.Length];
		for (int i=0;i < parts.Length;i++)
		{
			// Each part goes through Convert.ChangeType, which throws when a part cannot become T.
			anyTypeArray[i] = (T)System.Convert.ChangeType(parts[i], typeof(T));
		}
		
		return anyTypeArray;
	}
}
