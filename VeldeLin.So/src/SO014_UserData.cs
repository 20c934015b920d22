/*
 * Pairs a user code with a name, each a plain property over a private field. Both start null.
 */
using System;
namespace VeldeLin.So
{

    public class SO014_UserData
    {
        private String code;

        public String Code
        {
            get { return code; }
            set { code = value; }
        }
        private String name;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
