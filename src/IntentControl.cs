/*
 * Receives messages from native platform bridge code and hands each string, unchanged, to the
 * matching GameCenter handler.
 */
using UnityEngine;

// 用于实现ios等其他平台下的intent消息传递，相当于java的intent

public class IntentControl : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Kept alive across scene loads so the bridge can always reach this receiver.
		DontDestroyOnLoad (transform.gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/*
	 * 消息接口，通过调用桥接文件，调用本方法，将消息即时交由GameCenter处理
	 */
	public void OnMessage(string message){

		GameCenter.OnBaseMessage(message);

	}

	public void OnMessageWechatAuth(string result){
		GameCenter.UserOnWechatAuthResult(result);
	}

	public void OnMessageQQAuth(string result){
		GameCenter.UserOnQQAuthResult(result);
	}

	public void OnMessageForkAuth(string result){
		GameCenter.UserOnForkAuthResult(result);
	}

	public void OnMessagePayMoneyResult(string json){

		GameCenter.UserOnPayMoneyResult (json);
	}

	public void OnMessageTencentPayMoneyResult(string json){

		GameCenter.UserOnTencentPayMoneyResult (json);
	}
}
