// Stand-in for the Spine-Unity components (namespaces Spine.Unity and Spine.Unity.Modules; the
// skeletal-animation renderer is not rebuilt here): SkeletonAnimation and SkeletonGraphic carry a
// Spine.AnimationState whose time the engine advances through their Update; SkeletonDataAsset is
// an asset that Resources.Load makes from a placeholder file. Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonDataAsset() { }
    }

    /// <summary>What both components share: a skin name and an AnimationState advanced each frame.</summary>
    public abstract class SkeletonComponent : MonoBehaviour
    {
        public string initialSkinName;

        // Not serialized, so an instantiated copy makes its own state.
        private Spine.AnimationState m_State;

        public Spine.AnimationState AnimationState => m_State ?? (m_State = new Spine.AnimationState());

        /// <summary>Rebuilds the skeleton: a fresh AnimationState (no clip, no handlers).</summary>
        public void Initialize(bool overwrite)
        {
            m_State = new Spine.AnimationState();
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    public class SkeletonAnimation : SkeletonComponent
    {
        public Spine.AnimationState state => AnimationState;
    }

    public class SkeletonGraphic : SkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;

        /// <summary>Drops the skeleton: a fresh AnimationState; handlers added before are dropped.</summary>
        public void Clear()
        {
            Initialize(true);
        }
    }
}

namespace Spine.Unity.Modules
{
    // Only so that `using Spine.Unity.Modules;` compiles; the game uses nothing from it.
    internal static class ModulesPlaceholder { }
}
