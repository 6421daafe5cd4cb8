/*
 * Formats typed digits as a phone number of the form "(ddd) ddd-dddd", always adding at the end of
 * the text, whatever position is passed in. Non-digits are refused by returning (char)0, and each
 * call writes a debug log line. Only the loop pass where i equals the current text length appends
 * anything. Every pass overwrites pos, so pos ends as the value set for that final case, which is
 * the new text length.
 */
using System;
using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Custom Text Input Validator for Phone Numbers
    /// </summary>
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {

        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Check to make sure input is a Number between 0 - 9
            if (ch < '0' || ch > '9')
                return (char)0;


            // The bound is length + 1 so that the final pass reaches i == length, the one case
            // that appends; for example, with text "(55" (length 3), passes 0 to 3 run and only
            // case 3 adds.
            int length = text.Length;
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // Empty text: "(" plus the digit gives "(5", length 2, so pos becomes 2 and
                    // the next digit lands in case 2.
                    case 0:
                        if (i == length)
                            text += "(" + ch;

                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch;

                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch;

                        pos = 3;
                        break;
                    // After three area digits, the closing ") " is added with the third digit, so
                    // "(55" becomes "(555) " and the next call starts at case 6.
                    case 3:
                        if (i == length)
                            text += ch + ") ";

                        pos = 6;
                        break;
                    // Cases 4 and 5 cover text that stops partway through ") ", such as "(555" or
                    // "(555)". They finish the separator before the digit, giving "(555) 5" with
                    // pos 7.
                    case 4:
                        if (i == length)
                            text += ") " + ch;

                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch;

                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text += ch;

                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                            text += ch;

                        pos = 8;
                        break;
                    // The hyphen is added along with the sixth digit: "(555) 55" becomes "(555)
                    // 555-", length 10, so case 9 is skipped on this path.
                    case 8:
                        if (i == length)
                            text += ch + "-";

                        pos = 10;
                        break;
                    // Covers text that ends just before the hyphen, such as "(555) 555". The
                    // hyphen goes in first, then the digit.
                    case 9:
                        if (i == length)
                            text += "-" + ch;

                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch;

                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text += ch;

                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch;

                        pos = 13;
                        break;
                    // The fourteenth character completes "(555) 555-5555". At length 14 no case
                    // matches, so further digits are returned but not appended, and pos stays at
                    // 14.
                    case 13:
                        if (i == length)
                            text += ch;

                        pos = 14;
                        break;
                }
            }

            // Return the validated character
            return ch;
        }
    }
}
