using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

// The game and the engine keep their state in statics, as in Unity's player: each run of the game gets fresh
// copies of the assemblies in a load context of its own. The body must capture nothing.
public static class Isolated {
	sealed class Context : AssemblyLoadContext {
		public Context() : base(true) { }
		protected override Assembly Load(AssemblyName name) {
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
		}
	}

	public static void Run(Action body) {
		Context context = new Context();
		try {
			Module module = context.LoadFromAssemblyPath(typeof(Isolated).Assembly.Location).ManifestModule;
			MethodBase method = module.ResolveMethod(body.Method.MetadataToken);
			method.Invoke(method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true), null);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		} finally {
			context.Unload();
		}
	}
}
