/*
 * Translates engine error callbacks into Windows Forms message boxes and back again. The engine's
 * UI hint picks the buttons, and the error code with its data fields builds the text. The button
 * the user clicks is then mapped to the engine's Result. The three methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WixToolset.BootstrapperApplicationApi;

namespace CamtasiaInstallerUI.Helpers
{
    public class ErrorMessageRetriever
    {
        /// <summary>
        /// The engine's hint holds MB_* flags; its low four bits name the buttons.
        /// </summary>
        public MessageBoxButtons GetMessageBoxButtonsForUIHint(int uiHint)
        {
            // Masking keeps only the button bits, so flags in higher bits don't change the choice;
            // e.g. hint 0x34 masks to 4 and gives YesNo. Masked values 0 and 6 to 15 fall back to
            // OK.
            switch (uiHint & 0xF)
            {
                case 1:
                    return MessageBoxButtons.OKCancel;
                case 2:
                    return MessageBoxButtons.AbortRetryIgnore;
                case 3:
                    return MessageBoxButtons.YesNoCancel;
                case 4:
                    return MessageBoxButtons.YesNo;
                case 5:
                    return MessageBoxButtons.RetryCancel;
                default:
                    return MessageBoxButtons.OK;
            }
        }

        /// <summary>
        /// The engine's message, or the system text for the code when it gave none, with the data fields on the lines after it.
        /// </summary>
        public string GetErrorMessageForErrorCode(int errorCode, string errorMessage, IList<string> data)
        {
            // When the engine gave no message, a Win32Exception built from the code supplies the
            // system's description of that code.
            string message = string.IsNullOrEmpty(errorMessage) ? new System.ComponentModel.Win32Exception(errorCode).Message : errorMessage;
            // A null data list counts as empty and empty fields are dropped, so no blank lines
            // appear; e.g. data {"", "x"} adds just one line, "x".
            IEnumerable<string> fields = (data ?? new string[0]).Where(field => !string.IsNullOrEmpty(field));
            return string.Join(Environment.NewLine, new[] { message }.Concat(fields));
        }

        public Result GetWixResultForDialogResult(DialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case DialogResult.OK:
                    return Result.Ok;
                case DialogResult.Cancel:
                    return Result.Cancel;
                case DialogResult.Abort:
                    return Result.Abort;
                case DialogResult.Retry:
                    return Result.Retry;
                case DialogResult.Ignore:
                    return Result.Ignore;
                case DialogResult.Yes:
                    return Result.Yes;
                case DialogResult.No:
                    return Result.No;
                // Any other DialogResult, such as None, is reported to the engine as Result.None.
                default:
                    return Result.None;
            }
        }
    }
}
