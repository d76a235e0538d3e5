/*
 * Contract for loading an atlas page's texture from a path and unloading it.
 */
namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
