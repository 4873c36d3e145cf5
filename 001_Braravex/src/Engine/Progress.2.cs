namespace Braravex.Engine
{
	/// <summary>
	/// The callback receives the whole Progress object, not only a TProgress value.
	/// </summary>
	public delegate void ProgressHandler<TProgress>(Progress<TProgress> progress);
}
