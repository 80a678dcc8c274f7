/*
 * An empty MonoBehaviour that adds nothing to the Unity base class.
 */
using UnityEngine;

namespace Configs
{
	public class JsonDataInspector : MonoBehaviour
	{
	}
}
