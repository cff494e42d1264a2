/*
 * Keeps GameState objects under string ids and forwards execute, exit and reset calls to the state
 * with that id; unknown ids are ignored. Init must run before AddState.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStateControl {

	private Dictionary<string, GameState> GameStateList;

	public void Init(){
		GameStateList = new Dictionary<string, GameState>();
	}

	/// <summary>
	/// The params list is accepted but never passed on to the state.
	/// </summary>
	public void ExecuteState(string id, params object[] list){
		GameState gs = getGameState(id);
		if(gs != null){
			gs.OnExecuteState();
		}
	}

	public void ExecuteStateExit(string id, params object[] list){
		GameState gs = getGameState(id);
		if(gs != null){
			gs.OnExecuteStateExit();
		}
	}

	public void ResetState(string id){
		GameState gs = getGameState(id);
		if(gs != null){
			gs.OnResetState();
		}
	}

	public void AddState(string id, GameState state){
		// Throws if the id is already registered.
		GameStateList.Add(id, state);
	}

	/// <summary>
	/// Scans every entry; because keys are unique, at most one entry matches.
	/// </summary>
	private GameState getGameState(string id){
		GameState ret = null;
		foreach (var state in GameStateList) {
			if(state.Key == id){
				ret = state.Value;
			}
		}
		return ret;
	}
}
