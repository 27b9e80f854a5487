/*
 * Checks the text of label tags and returns either the tag in its accepted form or a fixed
 * default, showing a message box when it falls back. Each method reads the text after the first
 * eight characters, which is the length of "<useby>#" and "<price>#".
 */
using System;
using Label.Designer.Utils;
using System.Windows.Forms;

namespace Label.Designer.Controls
{
    public class csValidinput
    {
        public csValidinput()
        {
        }

        public string validUsebyinput(
		    string input
	    )
        {
            string input_str = input;
            string tmp = "";

            // Substring throws if the input is shorter than eight characters.
            tmp = input.Substring(8);
            // Pads the value to three digits, so "7" becomes "007" and "12" becomes "012", cuts
            // longer text to its first three characters, and turns an empty value into "010".
            if (tmp.Length == 2)
                tmp = "0" + tmp;
            else if (tmp.Length > 3)
                tmp = tmp.Substring(0, 3);
            else if (tmp.Length == 1)
                tmp = "00" + tmp;
            else if (tmp.Length == 0)
                tmp = "010";

            if (new csUtil().IsNumeric(tmp))
            {
                input_str = "<useby>#" + tmp;
            }
            else
            {
                input_str = "<useby>#010";
                MessageBox.Show("Wrong parameters for useby tag! <useby>#010");
            }
            return input_str;
        }

        public string validPriceinput(
		    string input
	    )
        {
            string input_str = input;
            string tmp = "";

            tmp = input.Substring(8);

            // For "00180.00" this gives "180,00".
            string tmp_num = tmp.TrimStart(new char[] { '0' }).Replace(".", ",");

            // Accepts only an exactly eight-character value that contains a dot, such as
            // "00180.00", and then returns the input unchanged.
            if (!(tmp.Length == 8 && new csUtil().IsNumeric(tmp_num) && tmp.Contains(".")))
            {
                new csUtil().logwriter("validPriceinput : tmp.Contains= " + tmp.Contains(".").ToString());

                input_str = "<price>#00180.00";
                MessageBox.Show("Wrong parameters for price tag! <price>#00180.00");

                return input_str;
            }
            else
            {
                return input_str;
            }
        }
    }
}
