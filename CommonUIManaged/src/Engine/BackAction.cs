namespace CommonUIManaged.Engine
{
	/// <summary>
	/// One step of the back stack that BackManager runs. ExecuteBack returns true when the step
	/// is done and may be popped; ActionID names the kind of step.
	/// </summary>
	public interface BackAction
	{
		bool ExecuteBack();
		string ActionID();
	}
}
