namespace Braravex
{
	/// <summary>
	/// Interface for defining game systems which are called by the Engine class.
	/// </summary>
	public interface ISystem
	{
		/// <summary>
		/// Tick is called every frame. 
		/// </summary>
		void Tick ();

		/// <summary>
		/// Occurs after all systems are added, but before Runs them.
		/// </summary>
		void PostInitialize();

		/// <summary>
		/// Called by Engine when resetting it's systems.
		/// </summary>
		void Reset ();
	}
}
