/*
 * Lets objects using a given sprite collection be found and rebuilt.
 */
namespace tk2dRuntime {
    public interface ISpriteCollectionForceBuild {

        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}
