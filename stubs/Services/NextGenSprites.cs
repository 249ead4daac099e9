// Stand-in for the NextGenSprites asset's PropertiesCollectionBase (an asset's code): the host
// component that keeps a sprite's shader properties in step; here it only records that it started.
using UnityEngine;

namespace NextGenSprites.PropertiesCollections
{
    public class PropertiesCollectionBase : MonoBehaviour
    {
        public bool Initialized { get; private set; }

        protected void InitManager() { Initialized = true; }
    }
}
