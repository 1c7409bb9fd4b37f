/*
 * Numeric box that always shows its value with at least two digits, so 5 shows as "05". Typed text
 * is validated only after a user edit.
 */
using System;
using System.Windows.Forms;

namespace BellaRia
{
    public class NumericUpDownTwoDigits : NumericUpDown
    {
        protected override void ValidateEditText()
        {
            if (UserEdit)
            {
                base.ValidateEditText();
            }
        }

        protected override void UpdateEditText()
        {
            Text = Convert.ToInt32(Value).ToString("00");
        }

    }
}
