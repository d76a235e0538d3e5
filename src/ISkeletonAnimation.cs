using Spine;
using Spine.Unity;

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);
//this script is used to check how the skeleton renders
public interface ISkeletonAnimation
{

    /// <summary>
    /// Each event hands subscribers the SkeletonRenderer rather than the implementer.
    /// </summary>
    event UpdateBonesDelegate UpdateLocal;
    event UpdateBonesDelegate UpdateWorld;
    event UpdateBonesDelegate UpdateComplete;

    Skeleton Skeleton { get; }
    void LateUpdate();
}
