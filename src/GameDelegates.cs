/// <summary>
/// Callback signatures used across the game: parameterless notifications, handlers taking a string
/// id, and skill and torpedo triggers, where only the torpedo one returns a bool to its caller.
/// </summary>
public delegate void OnActionDelegate();
public delegate void OnOpenGiveItem(string userid);
public delegate void OnResultOver();
public delegate void OnRobotActionDelegate();
public delegate void OnRobotActionWithIdDelegate(string id);
public delegate void OnSendMessage(string id);
public delegate void RobotOnActionDelegate();
public delegate void RobotOnActionDelegateWithId(string id);
public delegate void SkillControlOnTriggerSkill(SkillType type);
public delegate bool SkillControlOnTriggerTorpedoDelegate(TorpedoType type);
public delegate void StateOnStatusDelegate();
public delegate void UpgrdeWindowUpgrade();
