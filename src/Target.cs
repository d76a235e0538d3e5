using UnityEngine;

//describes where the selection target is for skills and items
public struct Target{
	/// <summary>
	/// targetType and targetObject are set independently; nothing here checks that they agree.
	/// </summary>
	public TargetType targetType;
	public GameObject targetObject;
}
