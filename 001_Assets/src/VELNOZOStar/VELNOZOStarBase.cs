/*
 * Shows a star rating by switching two arrays of GameObjects on and off: GroundStar holds the
 * background slots and Star holds the filled ones. The count setters first hide every element of
 * an array and then show the first N. The single setters turn on one 1-based element, and can hide
 * the rest first. InitStar and SetStarLabel both set the background count first and the filled
 * count second, and text1 to text4 run the setters from the inspector with the serialized
 * curnumber and otherActive.
 */
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZOStarBase : MonoBehaviour, IStarLabel
    {
        public GameObject[] Star;
        public GameObject[] GroundStar;

        /// <summary>
        /// These test inputs are read only by the inspector entries below: curnumber is the count
        /// or the 1-based position, and otherActive decides whether the other stars are hidden
        /// first.
        /// </summary>
        [SerializeField]
        private int curnumber = 0;
        [SerializeField]
        private bool otherActive;
        public void Start()
        {
        }

        void Update()
        {

        }

        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("Text SetGroundStarNum")]
        private void text1()
        {
            SetGroundStarNum(curnumber);
        }

        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("Text SetStarNum")]
        private void text2()
        {
            SetStarNum(curnumber);
        }
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("Text SetSingleStar")]
        private void text3()
        {
            SetSingleStar(curnumber,otherActive);
        }

        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.GroupAttribute("Text SetSingleGroundStar")]
        private void text4()
        {
            SetSingleGroundStar(curnumber, otherActive);
        }

        //设置背景星星可见的个数
        public void SetGroundStarNum(int number)
        {
            // A count above the array length logs an error and leaves every star as it was; a
            // count of zero or less hides them all, because the second loop never runs.
            if (number > GroundStar.Length)
            {
                Debug.LogError("Set GroundStar Out Index ");
                return;
            }
            for (int i = 0; i < GroundStar.Length ; i++)
            {
                GroundStar[i].SetActive(false);
            }
            // Example: with five ground stars and number 3, elements 0 to 2 end up active and
            // elements 3 and 4 inactive.
            for (int i = 0; i < number; i++)
            {
                GroundStar[i].SetActive(true);
            }
        }

        public void SetStarNum(int number)
        {
            if (number > Star.Length)
            {
                Debug.LogError("Set Star Out Index ");
                return;
            }
            for (int i = 0; i < Star.Length; i++)
            {
                Star[i].SetActive(false);
            }
            for (int i = 0; i < number; i++)
            {
                Star[i].SetActive(true);
            }
        }

        //number 从1开始， 最大值为Star的数量
        public void SetSingleStar(int number, bool isotherfalse)
        {
            if (number > Star.Length)
            {
                Debug.LogError("Set Star Out Index ");
                return;
            }

            if (isotherfalse)
            {
                for (int i = 0; i < Star.Length; i++)
                {
                    Star[i].SetActive(false);
                }
            }
            // The position is 1-based, so number 3 activates Star[2]; without isotherfalse, stars
            // that are already showing stay on.
            Star[number - 1].SetActive(true);
        }


        public void SetSingleGroundStar(int number, bool isotherfalse)
        {
            if (number > GroundStar.Length)
            {
                Debug.LogError("Set GroundStar Out Index ");
                return;
            }

            if (isotherfalse)
            {
                for (int i = 0; i < GroundStar.Length; i++)
                {
                    GroundStar[i].SetActive(false);
                }
            }

            GroundStar[number - 1].SetActive(true);
        }

        /// <summary>
        /// Hides or shows the whole rating object and leaves each star's own active state as it
        /// was.
        /// </summary>
        public void SetStarActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void InitStar(int totalStar, int solidStar)
        {
            SetGroundStarNum(totalStar);
            SetStarNum(solidStar);
        }


        public void SetStarLabel(int totalStar, int solidStar)
        {
            SetGroundStarNum(totalStar);
            SetStarNum(solidStar);
        }

        public void SetTotalNum(int num)
        {
            SetGroundStarNum(num);
        }
    }
}
