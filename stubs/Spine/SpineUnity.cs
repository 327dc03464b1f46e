// Stands in for Spine's Unity components (namespace Spine.Unity): SkeletonDataAsset (a blank asset),
// SkeletonAnimation (a world skeleton) and SkeletonGraphic (a UI skeleton); nothing is drawn.
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    public abstract class SkeletonComponent : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        AnimationState state; // not serialized: a copy (Instantiate) starts its own

        public AnimationState AnimationState
        {
            get
            {
                if (state == null) Initialize(true);
                return state;
            }
        }

        // Rebuilds the skeleton and its animation state from skeletonDataAsset (tracks start empty).
        public void Initialize(bool overwrite)
        {
            state = new AnimationState(new AnimationStateData(new SkeletonData()));
        }
    }

    public class SkeletonAnimation : SkeletonComponent
    {
    }

    public class SkeletonGraphic : SkeletonComponent
    {
    }
}
