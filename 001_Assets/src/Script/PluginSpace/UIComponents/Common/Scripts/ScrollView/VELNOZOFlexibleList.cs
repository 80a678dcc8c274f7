/*
 * Component holding only a serialized item prefab Transform reference.
 */
using UnityEngine;


namespace VELNOZO
{
	public class VELNOZOFlexibleList : MonoBehaviour
	{
		[SerializeField]
		public Transform ItemPrefab;
	}	
}
