/*
 * ActiveWhenLoad switches on each GameObject listed in gameObjectArray.
 */
using UnityEngine;

namespace SceneMap
{
	/// <summary>
	/// 这些组件的Awake不会被调用
	/// 这些组件需要挂载在的gameObject必须是SetActive(false)
	/// 场景被加入的时候再去被手动调用
	/// </summary>
	public class SceneLoadAction : MonoBehaviour
	{
		public GameObject[] gameObjectArray;

		public void ActiveWhenLoad()
		{
			for (int i = 0; i < gameObjectArray.Length; i++)
			{
				// Empty or destroyed entries are skipped rather than stopping the loop.
				if (gameObjectArray[i] == null)
				{
					continue;
				}
				gameObjectArray[i].SetActive(true);
			}
		}
	}
}
