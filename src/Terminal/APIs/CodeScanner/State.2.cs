namespace GarleVan.Terminal.APIs.CodeScanner
{
	/// <summary>
	/// A plain state snapshot that each scanner builds anew on every State() call.
	/// </summary>
	internal class State: IState
	{
		public string Driver { get; set; }
		public bool IsAvailable { get; set; }
	}
}
