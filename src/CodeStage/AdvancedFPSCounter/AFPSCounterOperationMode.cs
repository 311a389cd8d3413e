/// <summary>
/// Contains Advanced FPS Counter related enums.
/// </summary>
namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	/// Allows to disable or set counter operation mode at runtime.
	/// </summary>
	public enum AFPSCounterOperationMode : byte
	{
		/// <summary>
		/// Disabled stops the counter, and Background presumably counts without showing anything.
		/// </summary>
		Disabled = 0,
		Background = 1,
		Normal = 2
	}
}
