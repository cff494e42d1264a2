/*
 * Writes timestamped lines to systemLog.txt in the persistent data folder when enabled. The
 * constructor overwrites the file with a session header, so each new enabled instance starts a
 * fresh log. Every write opens the file, appends and closes it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System;

public class LogControl {

	public bool isEnable;
	public string savePath = Path.Combine(Application.persistentDataPath,"systemLog.txt");

	public LogControl(bool enable){
		isEnable = enable;
		if(!isEnable){
			return;
		}
		using (StreamWriter file = new StreamWriter(savePath, false, Encoding.UTF8)) {

			file.WriteLine("New Session Start!! @" + DateTime.Now.ToString());
			file.Close();
		}
	}

	public void WriteLog(Hashtable msg, LogType type = LogType.System){
		WriteLog(Zalretec.Base.HashtableToString(msg), type);
	}

	public void WriteLog(string message, LogType type  = LogType.System){
		if(!isEnable){
			return;
		}
		using (StreamWriter file = new StreamWriter(savePath, true, Encoding.UTF8)) {
			file.WriteLine(getLogTypeString(type) + message);
			file.Close();
		}
	}

	private string getLogTypeString(LogType type){
		DateTime now = DateTime.Now;
		// The stamp has only minutes, seconds and milliseconds, without padding; for example: "[
		// System ] == 5:7:42 == ".
		return "[ " + type.ToString() + " ] == " + now.Minute.ToString() + ":" + now.Second.ToString() + ":" + now.Millisecond.ToString() + " == ";
	}
}
