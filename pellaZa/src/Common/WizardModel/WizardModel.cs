/*
 * Supplies the building blocks for model-driven wizards: ModelObject pairs a domain value with
 * display text, ModelField holds one value guarded by an optional preprocessor and validator, and
 * ModelValidationResult carries success or an error message with an optional UI target.
 * TocWizardEx adds a progress area for long operations, an early-exit page and a Cancelled event,
 * and calls into the current page when it is hidden or cancelled. TocWzPageEx gives pages one-time
 * initialization, per-show hooks and a list of checkers that together drive the wizard's Next
 * button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;
using System.ComponentModel;

using VpxClientCommon.Util;


namespace pellaZa.Common.WizardModel
{
    /// <summary>
    /// Objects used as display values in combo boxes.
    /// Their XxxContent methods are most useful.
    /// </summary>
    class ModelObject<T> : ModelObject
    {
        private readonly T _domainValue;

        public ModelObject(T domainValue, string displayValue, string description)
            : base(displayValue, description)
        {
            _domainValue = domainValue;
        }

        public T DomainValue
        {
            get { return _domainValue; }
        }

        /// <summary>
        /// Lets a ModelObject&lt;T&gt; be used wherever a T is expected; converting a null object
        /// throws NullReferenceException.
        /// </summary>
        public static implicit operator T(ModelObject<T> o)
        {
            return o.DomainValue;
        }
    }

    /// <summary>
    /// Allows validation, preprocessing, and defaulting of wizard model fields,
    /// as well as providing a change event to allow properties that depend on
    /// other wizard model fields to be computed.
    /// </summary>
    class ModelField<T>
    {
        public delegate T Preprocessor(T value);
        public delegate ModelValidationResult Validator(T value);

        public event EventHandler Change;

        private readonly Preprocessor _preprocessor;
        private readonly Validator _validator;
        private T _value;

        public ModelField(Preprocessor preprocessor, Validator validator)
        {
            _preprocessor = preprocessor;
            _validator = validator;
        }

        public ModelField(Validator validator)
            : this(null, validator)
        { }

        /// <summary>
        /// Throws a bare ArgumentException that does not carry the error message; ValidateAndSet
        /// returns the result instead.
        /// </summary>
        public void Set(T value)
        {
            if (!ValidateAndSet(value))
                throw new ArgumentException();
        }

        /// <summary>
        /// Stores the value as is, with no preprocessing, no validation and no Change event.
        /// </summary>
        public void InitNoValidate(T value)
        {
            _value = value;
        }

        /// <summary>
        /// Only checks a preprocessed copy and leaves the stored value untouched; a null validator
        /// lets every value pass.
        /// </summary>
        public ModelValidationResult Validate(T value)
        {
            if (_preprocessor != null)
                value = _preprocessor(value);

            if (_validator != null)
            {
                ModelValidationResult result = _validator(value);
                if (!result)
                    return result;
            }

            return ModelValidationResult.Ok;
        }

        /// <summary>
        /// Preprocessing runs once inside Validate and again here on the original value, so the
        /// preprocessor is called twice per set and should give the same result each time.
        /// </summary>
        public ModelValidationResult ValidateAndSet(T value)
        {
            ModelValidationResult result = Validate(value);
            if (!result)
                return result;

            if (_preprocessor != null)
                value = _preprocessor(value);

            // Change fires only when the stored value differs under default equality, so setting
            // the same value twice notifies once.
            bool fireChange = !EqualityComparer<T>.Default.Equals(_value, value);

            _value = value;

            if (fireChange && Change != null)
                Change(this, EventArgs.Empty);

            return ModelValidationResult.Ok;
        }

        public bool IsValid
        {
            // Revalidates the stored value, passing it through the preprocessor again, so a value
            // placed by InitNoValidate can read as invalid here.
            get { return Validate(Value); }
        }

        public T Value
        {
            get { return _value; }
        }
    }

    /// <summary>
    /// A validation result, which can either be "ok" (for success) or
    /// a user-presentable error message (for an error).  A specific
    /// UI element to highlight, such as a text control, can also be
    /// indicated.
    /// </summary>
    struct ModelValidationResult
    {
        private readonly string _errorMessage;
        private readonly string _target;

        private ModelValidationResult(string error, string target)
        {
            // Null becomes an empty message so every Error result, even one built from null,
            // counts as not ok; only the default struct keeps a null message.
            _errorMessage = error ?? "";
            _target = target;
        }

        public static ModelValidationResult Error(string message)
        {
            return new ModelValidationResult(message, null);
        }

        public static ModelValidationResult Error(string message, string target)
        {
            return new ModelValidationResult(message, target);
        }

        public static ModelValidationResult Ok
        {
            // The parameterless constructor leaves _errorMessage null, which is what IsOk tests
            // for.
            get { return new ModelValidationResult(); }
        }

        public static ModelValidationResult Bad
        {
            // An error with an empty message, for failures that have no text to show.
            get { return new ModelValidationResult(null, null); }
        }

        public bool IsOk
        {
            get { return _errorMessage == null; }
        }

        public static implicit operator bool(ModelValidationResult result)
        {
            return result.IsOk;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        public string Target
        {
            get { return _target; }
        }
    }
}

namespace pellaZa.Common.WizardModel
{
    /// <summary>
    /// A TocWizard that can act as placeholder while a long operation is
    /// taking place and also "fake out" early exits.
    /// </summary>
    class TocWizardEx : TocWizard
    {
        private Label _lblOpDescription;
        private Control _spinner;
        private bool _earlyExited;

        /// <summary>
        /// Announce user cancel.
        /// Can be used to disconnect UI from potentially-in-progress work.
        /// </summary>
        public event EventHandler Cancelled;

        public TocWizardEx()
        {
            StartPosition = FormStartPosition.CenterParent;
            WzHelpButton.Visible = false;

            SetupAuxilaryUI();
        }

        /// <summary>
        /// Early-exit the wizard, but with a TOC entry,
        /// for documentary.
        /// </summary>
        /// <param name="tocTitle"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="iconOpt"></param>
        public void EarlyExit(string tocTitle, string title, string message, MessageBoxIcon iconOpt)
        {
            // From here on EarlyExited reports true.
            _earlyExited = true;

            TocWzEarlyExitPage exitPage = new TocWzEarlyExitPage(this);
            exitPage.Init(tocTitle, title, message, iconOpt);

            mPages.AddPage(exitPage);
            mPages.Rethread(mPages.CurrentPage, exitPage);
            RepopulateToc();
        }

        public bool EarlyExited
        {
            get { return _earlyExited; }
        }

        /// <summary>
        /// Docking the spinner left places it beside the description while the throbber runs;
        /// StopLongOp docks it right again but leaves the description text in place.
        /// </summary>
        public void StartLongOp(string description)
        {
            _lblOpDescription.Text = description;
            _spinner.Dock = DockStyle.Left;
            StartThrobber();
        }

        public void StopLongOp()
        {
            StopThrobber();
            _spinner.Dock = DockStyle.Right;
        }

        private void SetupAuxilaryUI()
        {
            Control panel = ThrobberContainer;
            Label label = new Label();

            // Expects the throbber container to already hold the spinner as its first child; it is
            // taken out and re-added after the new label so both share the panel.
            Control spinner = panel.Controls[0];
            _spinner = spinner;
            panel.Controls.Remove(spinner);

            spinner.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            spinner.Dock = DockStyle.Right;

            _lblOpDescription = label;
            label.Dock = DockStyle.Left;
            label.AutoSize = true;

            // The panel runs from 10 pixels in from the left to 10 pixels short of the Back
            // button, sits in that button's row, and stretches with the form's bottom, left and
            // right edges.
            panel.Left = 10;
            panel.Width = btnBack.Left - panel.Left - 10;
            panel.Top = btnBack.Top + 5;
            panel.Height = btnBack.Height;
            panel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            panel.Controls.Add(label);
            panel.Controls.Add(spinner);
        }

        protected override void BeforeActivate()
        {
            ForceRedoAfter(mPages.CurrentPage);
            mPages.UpdateToc(tocTOC);
        }

        protected override void DoOldPage(MoveType mt)
        {
            // Lets an extended page run its OnPageHidden hook before the base class moves away;
            // plain TocWzPage pages are skipped.
            TocWzPageEx tocWzPageEx = mPages.CurrentPage as TocWzPageEx;
            if (tocWzPageEx != null)
                tocWzPageEx.OnPageHidden();

            base.DoOldPage(mt);
        }

        /// <summary>
        /// A veto from the current page cancels the close and suppresses Cancelled; otherwise
        /// Cancelled is raised so listeners can detach from work in progress.
        /// </summary>
        public override void DoCancel(CancelEventArgs e)
        {
            TocWzPageEx tocWzPageEx = mPages.CurrentPage as TocWzPageEx;
            if (tocWzPageEx != null)
            {
                if (tocWzPageEx.VetoCancel())
                {
                    e.Cancel = true;
                    return;
                }
            }

            if (Cancelled != null)
                Cancelled(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A TocWzPage that has better initialization support.
    /// OnPageShow is true initialization, while OnActivate may be
    /// repeated.
    /// </summary>
    class TocWzPageEx : TocWzPage
    {
        #region Init

        /// <summary>
        /// Guards OnPageInitialize so it runs on the first activation only.
        /// </summary>
        private bool _activatedOnce;

        #endregion

        #region Ready State

        /// <summary>
        /// Created by the first AddChecker; while null, the page leaves NextEnabled as it is.
        /// </summary>
        private List<Checker> _requriedFields;


        protected TocWzPageEx()
        {
        }

        protected TocWzPageEx(TocWizard owner)
            : base(owner)
        { }

        protected bool IsActive
        {
            get { return mWizard != null && mWizard.IsCurrentPage(this); }
        }

        protected virtual void OnPageInitialize()
        {
            // Do lazy page initialization in this method (called once per parent page).
        }

        protected virtual void OnPageShown()
        {
            // Common Page initialization in this method called each time we switch to this page.
        }

        public virtual void OnPageHidden()
        {
            // Common Page Terminiate in this method called each time we switch to this page.
        }

        public virtual bool VetoCancel()
        {
            return false;
        }

        /// <summary>
        /// Sealed so the order holds: one-time initialization, focus on the first tabbable control,
        /// the per-show hook, then a fresh NextEnabled check that picks up changes made while the
        /// page was hidden.
        /// </summary>
        public sealed override void OnActivate()
        {
            if (!_activatedOnce)
            {
                _activatedOnce = true;
                OnPageInitialize();
            }

            SelectNextControl(this, true, true, true, true);
            OnPageShown();

            // Update NextEnabled state for this page.
            CheckRequiredFields();
        }

        protected abstract class Checker
        {
            private bool _pass;
            public event EventHandler PassChanged;

            public bool Pass
            {
                get { return _pass; }
                // PassChanged fires only on a real change; since Pass starts false, a checker
                // whose first result is false raises nothing, which is why AddChecker calls
                // CheckerHandler itself.
                protected set
                {
                    if (_pass != value)
                    {
                        _pass = value;
                        if (PassChanged != null)
                            PassChanged(this, null);
                    }
                }
            }
        }

        protected void SetMandatoryField(TextBox tb)
        {
            AddChecker(new TextBoxChecker(tb));
        }

        private class TextBoxChecker : Checker
        {
            public TextBoxChecker(TextBox tb)
            {
                tb.TextChanged += ChangedHandler;
                tb.EnabledChanged += ChangedHandler;
                ChangedHandler(tb, null);
            }

            private void ChangedHandler(object sender, EventArgs e)
            {
                TextBox tb = (TextBox)sender;
                // A disabled box always passes; an enabled one needs some non-whitespace text, so
                // "   " fails.
                Pass = !tb.Enabled || tb.Text.Trim().Length != 0;
            }
        }

        protected void AddChecker(Checker checker)
        {
            if (_requriedFields == null)
                _requriedFields = new List<Checker>();

            _requriedFields.Add(checker);
            checker.PassChanged += CheckerHandler;
            // Applies the new checker's state at once, so Next is disabled right away when it
            // fails.
            CheckerHandler(checker, null);

        }

        private void CheckerHandler(object sender, EventArgs e)
        {
            Checker checker = (Checker)sender;
            // A failing checker disables Next without scanning the rest; a passing one needs every
            // checker rechecked, since others may still fail.
            if (!checker.Pass)
            {
                mWizard.NextEnabled = false;
                return;
            }

            CheckRequiredFields();
        }

        private void CheckRequiredFields()
        {
            if (_requriedFields != null)
            {
                foreach (Checker checker in _requriedFields)
                {
                    if (!checker.Pass)
                    {
                        mWizard.NextEnabled = false;
                        return;
                    }
                }

                mWizard.NextEnabled = true;
            }
        }
        #endregion
    }

}
