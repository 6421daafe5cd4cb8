using System;


namespace TMPro
{
    /// <summary>
    /// Custom Input Validator that only accepts digits.
    /// </summary>
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Accepts only ASCII 0–9 and always appends at the end, ignoring the caret, while
            // advancing pos by one. Returning char 0 rejects the key.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }
            
            return (char)0;
        }

    }
}
