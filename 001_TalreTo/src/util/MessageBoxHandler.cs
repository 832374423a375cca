/*
 * Static helpers that show modal message boxes for errors, information, questions and warnings.
 * Each public overload fills in defaults (OK buttons, or Yes and No for questions) and routes to
 * one of two private ShowMessageBox methods, with or without an owner window. Captions come from
 * the configured product name, with " Error" appended for errors only, and the message is a
 * String.Format pattern filled with args.
 */
using System;
using System.Windows.Forms;
using TalreTo.config;

namespace TalreTo.util
{
    public static class MessageBoxHandler
    {
        public static DialogResult ShowError(String message, params object[] args)
        {
            return ShowError(MessageBoxButtons.OK, message, args);
        }

        public static DialogResult ShowError(MessageBoxButtons buttons, String message, params object[] args)
        {
            // Error and warning boxes share the Exclamation icon and differ only in the caption: a
            // product name X gives the caption "X Error" here and plain "X" for a warning.
            return ShowMessageBox(String.Format("{0} Error", ConfigManager.GlobalConfiguration.ProductName), MessageBoxIcon.Exclamation, buttons, message, args);
        }

        public static DialogResult ShowError(IWin32Window owner, MessageBoxButtons buttons, String message, params object[] args)
        {
            return ShowMessageBox(owner, String.Format("{0} Error", ConfigManager.GlobalConfiguration.ProductName), MessageBoxIcon.Exclamation, buttons, message, args);
        }


        public static DialogResult ShowInfo(String message, params object[] args)
        {
            return ShowInfo(MessageBoxButtons.OK, message, args);
        }

        public static DialogResult ShowInfo(MessageBoxButtons buttons, String message, params object[] args)
        {
            return ShowMessageBox(ConfigManager.GlobalConfiguration.ProductName, MessageBoxIcon.Asterisk, buttons, message, args);
        }

        public static DialogResult ShowInfo(IWin32Window owner, MessageBoxButtons buttons, String message, params object[] args)
        {
            return ShowMessageBox(owner, ConfigManager.GlobalConfiguration.ProductName, MessageBoxIcon.Asterisk, buttons, message, args);
        }

        private static DialogResult ShowMessageBox(String caption, MessageBoxIcon icon, MessageBoxButtons buttons, String message, params Object[] args)
        {
            // The message is a format pattern, so literal braces must be doubled as {{ and }}, and
            // a placeholder without a matching argument makes String.Format throw FormatException.
            return MessageBox.Show(String.Format(message, args), caption, buttons, icon);
        }

        private static DialogResult ShowMessageBox(IWin32Window owner, String caption, MessageBoxIcon icon, MessageBoxButtons buttons, String message, params Object[] args)
        {
            // Same as the overload above, but the box is parented to owner.
            return MessageBox.Show(owner, String.Format(message, args), caption, buttons, icon);
        }


        public static DialogResult ShowQuestion(String message, params object[] args)
        {
            // Questions default to Yes and No buttons, so callers compare the result with
            // DialogResult.Yes or DialogResult.No.
            return ShowQuestion(MessageBoxButtons.YesNo, message, args);
        }

        public static DialogResult ShowQuestion(MessageBoxButtons buttons, String message, params object[] args)
        {
            return ShowMessageBox(ConfigManager.GlobalConfiguration.ProductName, MessageBoxIcon.Question, buttons, message, args);
        }

        public static DialogResult ShowQuestion(IWin32Window owner, MessageBoxButtons buttons, String message, params object[] args)
        {
            return ShowMessageBox(owner, ConfigManager.GlobalConfiguration.ProductName, MessageBoxIcon.Question, buttons, message, args);
        }

        public static DialogResult ShowWarn(String message, params object[] args)
        {
            return ShowWarn(MessageBoxButtons.OK, message, args);
        }

        public static DialogResult ShowWarn(MessageBoxButtons buttons, String message, params object[] args)
        {
            return ShowMessageBox(ConfigManager.GlobalConfiguration.ProductName, MessageBoxIcon.Exclamation, buttons, message, args);
        }

        public static DialogResult ShowWarn(IWin32Window owner, MessageBoxButtons buttons, String message, params object[] args)
        {
            return ShowMessageBox(owner, ConfigManager.GlobalConfiguration.ProductName, MessageBoxIcon.Exclamation, buttons, message, args);
        }
    }
}
