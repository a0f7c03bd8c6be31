namespace MxA
{
	public class mxAVersionInfo
	{
		/// <summary>
		/// Static rather than const, so referencing assemblies read this value at runtime instead
		/// of inlining it.
		/// </summary>
		public static string mxAVersion = "3.3.5";
	}
}
