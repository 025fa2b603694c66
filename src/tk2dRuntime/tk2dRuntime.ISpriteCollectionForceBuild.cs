/*
 * Lets an implementer report whether it uses a given sprite collection and accept a forced
 * rebuild.
 */
using UnityEngine;


namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
