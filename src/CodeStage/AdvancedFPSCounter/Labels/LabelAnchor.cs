/// <summary>
/// Contains Advanced FPS Counter Labels related enums.
/// </summary>
namespace CodeStage.AdvancedFPSCounter.Labels
{
	/// <summary>
	/// For easier selection on editor sets the anchors offset field as a group.
	/// </summary>
	public enum LabelAnchor : byte
	{
		/// <summary>
		/// Values are stored as bytes in declaration order, so reordering them changes saved
		/// settings.
		/// </summary>
		UpperLeft,
		UpperRight,
		LowerLeft,
		LowerRight,
		UpperCenter,
		LowerCenter
	}
}
