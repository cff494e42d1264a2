/*
 * Runs one state's callbacks in phases. The first OnExecuteState call runs the enter callback and
 * moves to Update, and later calls run the update callback. OnExecuteStateExit runs the exit
 * callback and rewinds to Enter, so the next call enters again. A null callback is skipped, but
 * its phase still advances.
 */
using Zalretec;

public class GameState
{
	private StateOnStatusDelegate _enter;
	private StateOnStatusDelegate _update;
	private StateOnStatusDelegate _exit;
	private StateInState InternalState = StateInState.Enter;
	public GameState()
	{
	}

	public GameState(StateOnStatusDelegate onEnter, StateOnStatusDelegate onUpdate = null, StateOnStatusDelegate onExit = null)
	{
		_enter = onEnter;
		_update = onUpdate;
		_exit = onExit;
	}

	public void OnExecuteState()
	{
		switch (InternalState)
		{
			case StateInState.Enter:
				if (_enter != null)
				{
					_enter();
				}
				setState(StateInState.Update);
				break;
			case StateInState.Update:
				if (_update != null)
				{
					_update();
				}
				break;
			case StateInState.Exit:
				if (_exit != null)
				{
					_exit();
				}
				setState(StateInState.Enter);
				break;
			default:
				break;
		}
	}

	private void setState(StateInState state)
	{
		InternalState = state;
	}

	/// <summary>
	/// Rewinds to Enter without running the exit callback.
	/// </summary>
	public void OnResetState()
	{
		InternalState = StateInState.Enter;
	}

	public void OnExecuteStateExit()
	{
		setState(StateInState.Exit);
		OnExecuteState();
	}
}
