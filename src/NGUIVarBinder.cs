/// <summary>
/// Keeps a UI widget in step with a named global variable. On enable it picks a UILabel text or
/// UISprite fill callback according to Protocol, registers it for changes to VarName and calls it
/// once for the current value; on disable it unregisters the callback.
/// </summary>
public class NGUIVarBinder : UnityEngine.MonoBehaviour {
	
	public enum NguiBindProtocol
	{
		Label,
		FilledSprite
	}

	public NguiBindProtocol Protocol;

	public string VarName;

	private object _target;

	private System.Action varChangeCallback;

	void OnEnable () {
		switch(Protocol)
		{
		case NguiBindProtocol.Label:
			_target = GetComponent<UILabel>();
			varChangeCallback = LabelCallBack;
			break;
		case NguiBindProtocol.FilledSprite:
			_target = GetComponent<UISprite>();
			varChangeCallback = FilledSpriteCallBack;
			break;
		}
		Pi.G.AddVarChangeHandler(VarName, varChangeCallback);
		varChangeCallback();
	}

	private void LabelCallBack()
	{
		(_target as UILabel).text = Pi.G.GetVar<string>(VarName);
	}

	private void FilledSpriteCallBack()
	{
		(_target as UISprite).fillAmount = Pi.G.GetVar<float>(VarName);
	}


	void OnDisable () {
		_target = null;
		Pi.G.RemoveVarChangeHandler(VarName, varChangeCallback);
	}	
}
