// Stands in for the GartaVel UI helpers' MetaData and DotMetaData: data a carousel page carries, here the page's
// number.
using UnityEngine;

namespace GartaVel
{
    public class MetaData : MonoBehaviour
    {
    }

    public class DotMetaData : MetaData
    {
        public int Number { get; set; }
    }
}
