/*
 * Unity component whose Awake, SetNumber and SpawnSpriteText bodies are empty, so calling them has
 * no effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace VELNOZO
{
	public class CSGUICNNumberSpriteTextBar : MonoBehaviour
	{
		void Awake ()
		{
		}

        public void SetNumber(int number)
        {

        }

        private void SpawnSpriteText(string cnNumber)
        {

        }
	}
}
