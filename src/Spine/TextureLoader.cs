/*
 * Contract that loads a texture for an AtlasPage from a path and unloads a texture later; Object
 * here resolves to System.Object.
 */
using System;
using DBG = System.Diagnostics.Debug;
namespace Spine
{
	public interface TextureLoader
	{
		void Load(AtlasPage page, string path);

		void Unload(Object texture);
	}
}
