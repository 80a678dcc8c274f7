/*
 * A MonoBehaviour with no members or behaviour of its own.
 */
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZOAutoLayout : MonoBehaviour
    {
    }
}
