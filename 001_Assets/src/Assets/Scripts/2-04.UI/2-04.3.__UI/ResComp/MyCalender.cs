/*
 * Builds a month-view calendar from a fixed child hierarchy under "Calender/Panel/". OpenCalendar
 * runs from Awake. It finds the labels and the month and year buttons, fills the weekday header
 * row and flattens six day rows into one 42-slot array. It then lays out the current month and
 * hides the panel. AddMonths moves the displayed month and refills the slots: only the buttons for
 * days of that month stay active, and they are collected in day order. The sign-in methods rely on
 * that order to mark days by number. PrintValue highlights a clicked button and restores the
 * colour of the button clicked before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace VELNOZO
{
    public class MyCalender : MonoBehaviour
    {
        /// <summary>
        /// AddMonths rebuilds this list in day order, so the entry at index day-1 is the button for
        /// that date.
        /// </summary>
        public List<Button> curMonthList = new List<Button>();//储存当前月份的button
        private Text YearMonthDay;//记录年月日
        private Text Year;
        private Text Month;
        private Button Month_Reduce, Month_Add, Year_Reduce, Year_Add;

        private Button[] List_1;
        private Button[] List_2;
        private Button[] List_3;
        private Button[] List_4;
        private Button[] List_5;
        private Button[] List_6;
        private Button[] List_7;
        /// <summary>
        /// Holds six rows of seven slots, copied row by row, so slot = row*7 + column, with column
        /// 0 under the Sunday header.
        /// </summary>
        private Button[] list;
        /// <summary>
        /// The first day row; it is hidden when all seven of its slots are leading blanks.
        /// </summary>
        private GameObject List2_Obj;
        /// <summary>
        /// Set to the slot whose label equals today's day number. Only the day number is compared,
        /// so this matches in whichever month is shown.
        /// </summary>
        private int TodayBtnindex;
        /// <summary>
        /// The date that decides which month is displayed; it starts at the current time and is
        /// shifted by AddMonths.
        /// </summary>
        private DateTime now;//当前时间
        public int todayDate;//今天几号

        public Color selectColor = Color.red;//选中颜色
        /// <summary>
        /// PrintValue sets these two so it can restore the colour of the previously selected
        /// button.
        /// </summary>
        Color lastColor;//用来储存上次按钮的颜色
        Button lastButton;//上次按钮

        private InputField input;//年月
        private GameObject panel;//面板

        private void Awake()
        {
            // Building the calendar in Awake makes sure list is filled before Start iterates it.
            OpenCalendar();
        }
        // Start is called before the first frame update
        void Start()
        {
            foreach (var item in list)
            {
            }
        }

        public void OpenCalendar()
        {
            now = DateTime.Now;
            todayDate = now.Day;
            string root = "Calender/Panel/";
            // Each path must exist; a missing child makes Find return null, and the next call
            // throws a NullReferenceException.
            panel = transform.Find("Calender/Panel").gameObject;
            YearMonthDay = transform.Find(root + "YearMonthDay").GetComponent<Text>();
            Month = transform.Find(root + "Month").GetComponent<Text>();
            Year = transform.Find(root + "Year").GetComponent<Text>();
            Month_Reduce = transform.Find(root + "Month_Reduce").GetComponent<Button>();
            // Every call of OpenCalendar adds another listener to each of these buttons; none are
            // replaced.
            Month_Reduce.onClick.AddListener(() =>
            {
                AddMonths(-1);
            });
            Month_Add = transform.Find(root + "Month_Add").GetComponent<Button>();
            Month_Add.onClick.AddListener(() =>
            {
                AddMonths(1);
            });
            Year_Reduce = transform.Find(root + "Year_Reduce").GetComponent<Button>();
            Year_Reduce.onClick.AddListener(() =>
            {
                AddMonths(0, -1);
            });
            Year_Add = transform.Find(root + "Year_Add").GetComponent<Button>();
            Year_Add.onClick.AddListener(() =>
            {
                AddMonths(0, 1);
            });
            List2_Obj = transform.Find(root + "List/List_2").gameObject;
            // Without arguments, GetComponentsInChildren skips inactive objects, so the rows must
            // be active here for all their buttons to be found.
            List_1 = transform.Find(root + "List/List_1").GetComponentsInChildren<Button>();
            List_2 = transform.Find(root + "List/List_2").GetComponentsInChildren<Button>();
            List_3 = transform.Find(root + "List/List_3").GetComponentsInChildren<Button>();
            List_4 = transform.Find(root + "List/List_4").GetComponentsInChildren<Button>();
            List_5 = transform.Find(root + "List/List_5").GetComponentsInChildren<Button>();
            List_6 = transform.Find(root + "List/List_6").GetComponentsInChildren<Button>();
            List_7 = transform.Find(root + "List/List_7").GetComponentsInChildren<Button>();
            // The header runs from Sunday to Saturday, and the day slots follow the same column
            // order.
            List_1[0].GetComponentInChildren<Text>().text = "星期天";
            List_1[1].GetComponentInChildren<Text>().text = "星期一";
            List_1[2].GetComponentInChildren<Text>().text = "星期二";
            List_1[3].GetComponentInChildren<Text>().text = "星期三";
            List_1[4].GetComponentInChildren<Text>().text = "星期四";
            List_1[5].GetComponentInChildren<Text>().text = "星期五";
            List_1[6].GetComponentInChildren<Text>().text = "星期六";
            List_1[0].GetComponentInChildren<Button>().interactable = false;
            List_1[1].GetComponentInChildren<Button>().interactable = false;
            List_1[2].GetComponentInChildren<Button>().interactable = false;
            List_1[3].GetComponentInChildren<Button>().interactable = false;
            List_1[4].GetComponentInChildren<Button>().interactable = false;
            List_1[5].GetComponentInChildren<Button>().interactable = false;
            List_1[6].GetComponentInChildren<Button>().interactable = false;
            list = new Button[42];
            List<Button[]> Cache = new List<Button[]>();
            Cache.Add(List_2);
            Cache.Add(List_3);
            Cache.Add(List_4);
            Cache.Add(List_5);
            Cache.Add(List_6);
            Cache.Add(List_7);
            int a = 0;
            // i takes the values 0, 7, …, 35 while a goes from 0 to 5. Each row must hold exactly
            // seven buttons: a longer row overwrites the next row, or throws on the last one.
            for (int i = 0; i < list.Length; i += 7)
            {
                Cache[a].CopyTo(list, i);
                a++;
            }
            YearMonthDay.text = "今天是" + now.Year + "年" + now.Month + "月" + now.Day + "日";
            AddMonths();
            // The panel starts hidden after the initial layout.
            CloseCalendar(false);
        }

        /// <summary>
        /// 增加月份
        /// </summary>
        /// <param name="shiftDate"></param>
        /// <param name="shiftYear"></param>
        public void AddMonths(int shiftDate = 0, int shiftYear = 0)
        {
            // DateTime.AddMonths clamps the day to the target month, e.g. Jan 31 → Feb 28. Only
            // the year and month are used for the layout, so this drift does not matter.
            now = now.AddYears(shiftYear);
            now = now.AddMonths(shiftDate);
            Month.text = now.Month + "月";
            Year.text = now.Year + "年";
            DateTime dt = new DateTime(now.Year, now.Month, 1);
            DateTime Start = dt;
            // WeekByDay maps Monday to 1 and Sunday to 7. A month that starts on Monday leaves
            // slot 0 blank. One that starts on Sunday leaves slots 0–6 blank and puts day 1 in
            // slot 7.
            int firstDay = WeekByDay(dt.DayOfWeek);
            // The slot of the month's last day: a 30-day month starting on Wednesday gives 30 + 3
            // - 1 = 32.
            int lastDay = System.DateTime.DaysInMonth(now.Year, now.Month) + firstDay - 1;
            int a = 1;
            int b = 1;
            int c = -1;
            DateTime TodayDate = DateTime.Now;
            string TodayDateStr = TodayDate.Day.ToString();
            int boxNum = 0;
            curMonthList.Clear();
            for (int i = 0; i < list.Length; i++)
            {
                if (i < firstDay)
                {
                    // Leading slots are filled backwards from firstDay-1 with the previous month's
                    // days (i = 0 gives that month's last day), then hidden.
                    list[firstDay - 1 - i].GetComponentInChildren<Text>().text = dt.AddMonths(0).AddDays(-i + c).Day.ToString();//数字赋值
                    list[firstDay - 1 - i].interactable = false;
                    list[firstDay - 1 - i].gameObject.SetActive(false);
                    boxNum++;
                }
                else if (i <= lastDay)
                {
                    // Start.AddDays(b-1).Day is simply b, so slots firstDay to lastDay read 1, 2,
                    // 3, and so on.
                    list[i].GetComponentInChildren<Text>().text = Start.AddDays(b - 1).Day.ToString();//数字赋值
                    list[i].interactable = true;
                    list[i].gameObject.SetActive(true);
                    curMonthList.Add(list[i]);
                    if (TodayDateStr == list[i].GetComponentInChildren<Text>().text)
                    {
                        TodayBtnindex = i;
                    }
                    b++;
                }
                else
                {
                    // Trailing slots count 1, 2, … for the next month and are hidden.
                    list[i].GetComponentInChildren<Text>().text = a.ToString();//数字赋值
                    list[i].interactable = false;
                    list[i].gameObject.SetActive(false);
                    a++;
                }
            }

            // boxNum ends equal to firstDay, so it reaches 7 only when the month starts on Sunday.
            if (boxNum >= 7)
            {
                List2_Obj.SetActive(false);
            }
            else
            {
                List2_Obj.SetActive(true);
            }
        }

        /// <summary>
        /// The default branch runs only for a value outside the DayOfWeek members.
        /// </summary>
        int WeekByDay(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday:
                    return 7;
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Saturday:
                    return 6;
                default:
                    throw new Exception("Unexpected DayOfWeek: " + day);
            }
        }

        /// <summary>
        /// 输出按钮内容
        /// </summary>
        /// <param name="b"></param>
        public void PrintValue(Button b)
        {
            // A Unity object tests false when it is null or destroyed, so the first click skips
            // the restore.
            if (lastButton)//上次按钮的颜色还原
            {
                lastButton.GetComponent<Image>().color = lastColor;
            }
            lastButton = b;

            // Clicking the same button twice still works: its colour is restored first, so the
            // original colour is saved again.
            lastColor = b.GetComponent<Image>().color;//存储按钮原来颜色
            b.GetComponent<Image>().color = selectColor;//按钮颜色选择
            Debug.Log("进行签到的哟~~~~~~");
        }

        /// <summary>
        /// true:关闭面板 false:打开面板
        /// </summary>
        /// <param name="isClose"></param>
        public void CloseCalendar(bool isClose)
        {
            // Passing true hides the panel and false shows it.
            panel.SetActive(!isClose);
        }

        /// <summary>
        /// 显示签到的日期
        /// </summary>
        /// <param name="days"></param>
        public void ShowSignDayIcon(int[] days)
        {
            for (int i = 0; i < days.Length; i++)
            {
                // Days are numbered from 1. Each button needs a "SignIn" child, and a day past the
                // month's length throws ArgumentOutOfRangeException.
                curMonthList[days[i] - 1].transform.Find("SignIn").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 显示补签的日期
        /// </summary>
        /// <param name="days"></param>
        public void ShowFillSignDayIcon(int[] days)
        {
            for (int i = 0; i < days.Length; i++)
            {
                // Turns on the same "SignIn" child as ShowSignDayIcon.
                curMonthList[days[i] - 1].transform.Find("SignIn").gameObject.SetActive(true);
            }
        }

    }
}
