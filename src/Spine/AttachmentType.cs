/*
 * Lists the four kinds of Spine attachment, from region to skinned mesh.
 */
namespace Spine {
	public enum AttachmentType {
		region, boundingbox, mesh, skinnedmesh
	}
}
