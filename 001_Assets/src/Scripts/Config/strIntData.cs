/*
 * A plain pair of one string and one int, with no loading logic.
 */
using Debugger;

namespace ConfigData 
{
    public class strIntData
    {
        public string sval;

        public int ival;

        public strIntData()
        {

        }
    }
}
