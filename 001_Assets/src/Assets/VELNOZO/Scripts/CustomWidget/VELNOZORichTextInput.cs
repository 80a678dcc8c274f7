/*
 * Holds an InputField and a table of key-to-value text replacements. DOSend reads the field, swaps
 * the ASCII angle brackets for fullwidth ones so the typed text can't form Unity rich-text tags,
 * stores the result in DisplayContent and logs it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;
using Font = UnityEngine.Font;

namespace VELNOZO
{
    public class VELNOZORichTextInput : MonoBehaviour
    {
   
   
        public InputField InputField;


        public string DisplayContent=string.Empty;
        public string InputContent=string.Empty;

        private StringBuilder mElementBuffer = new StringBuilder(256);
        private StringBuilder mTempBuffer = new StringBuilder(256);

        void Awake()
        {
           
        }
       
        public void OnTextChanged(string value)
        {
        
            
        }

        [Inspect]
        protected Dictionary<string, string> mTextReplace = new Dictionary<string, string>();

       
        public void ClearTextReplace()
        {
            mTextReplace.Clear();
        }

        /// <summary>
        /// A key that already exists gets its value replaced instead of throwing the way
        /// Dictionary.Add would.
        /// </summary>
        public void AddTextReplace(string key, string value)
        {
            if (mTextReplace.ContainsKey(key))
            {
                mTextReplace[key] = value;
            }
            else
            {
                mTextReplace.Add(key,value);
            }
        }

        public void DOSend()
        {
            string content=InputField.text;

            // For example "<b>hi</b>" becomes "＜b＞hi＜/b＞". InputField must be assigned.
            DisplayContent = content.Replace('<', '＜').Replace('>', '＞');
            Debug.Log(DisplayContent);
        }
     
    }
}
