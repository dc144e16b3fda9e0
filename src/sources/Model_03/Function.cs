namespace Eldanor
{
	/// <summary>
	/// Function delegate
	/// </summary>
	public delegate float FunctionDelegate(float x);

	/// <summary>
	/// Wrap-up class for function delegation
	/// </summary>
	public class Function
	{
		// Function delegate itself
		protected FunctionDelegate f;

		// Constructors
		public Function(FunctionDelegate f)
		{
			this.f = f;
		}
		
		// Indexer allows to query function's value at x point
		public virtual float this[float x]
		{
			// Square passes a null delegate, so any subclass built that way must override this
			// indexer.
			get
			{
				return f(x);
			}
		}
	}
}
