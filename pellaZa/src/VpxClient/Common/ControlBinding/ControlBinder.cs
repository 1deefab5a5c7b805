/*
 * Declares data-side interfaces and binder interfaces that pair a data-side interface with a
 * WinForms or custom control. The data side is a boolean, an enum choice, a numeric field, a text
 * field, a single selection and a data field. Each binder interface extends IControlBinder, whose
 * Unbind detaches it. ControlBinder creates combo-box and radio-group binders, binds each one
 * straight away and records it, so that UnbindAll can detach them together.
 */
namespace VpxClient.Common.ControlBinding {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using EvteTo.CustomControls;
    using VpxClientCommon;

    /// <summary>
    /// Exposes a state and a read-only Enabled, each with its own change event, so a bound control
    /// can follow both.
    /// </summary>
    public interface IBoolean {
        bool State { get;set; }
        bool Enabled { get; }
        event EventHandler StateChanged;
        event EventHandler EnabledChanged;
    }

    internal interface ICheckBoxBinder : IControlBinder {
        void Bind(IBoolean boolSwitch, CheckBox checkBox);

        bool Binded { get; }
    } 

    internal interface IComboBoxBinder : IControlBinder {
        void Bind(ComboBox combo, ISingleSelection data);

        bool Binded { get; }

        event CancelEventHandler Validating;
    }

    /// <summary>
    /// Common base of every binder here; UnbindAll depends only on this method.
    /// </summary>
    internal interface IControlBinder {
        void Unbind();
    }

    public interface IDataField {
        object Tag { get; set; }
        bool Modified { get; set; }
    }

    internal interface IDigitsBoxBinder : IControlBinder {
        void Bind(INumericalField numericalField, TextBox textBox);
    }

    /// <summary>
    /// Choices are int indices, and IsEnabled lets each choice be enabled or disabled on its own.
    /// </summary>
    public interface IEnum {
        bool Modified { get; set; }

        int GetChoice();
        void SetChoice(int choice);
        bool IsEnabled(int choice);
        event EventHandler ChoiceChanged;
        event EventHandler EnabledChanged;
    }

    internal interface IIpAddressBinder : IControlBinder {
        void Bind(ITextField textField, IPAddressEdit ipAddress);
    }

    internal interface INetworkAddressInputBinder : IControlBinder {
        void Bind(ITextField textField, NetworkAddressInput networkAddressInput);
    }

    internal interface INumericUpDownBinder : IControlBinder {
        void Bind(INumericalField numericalField, NumericUpDown numericUpDown);
    }

    public interface INumericalField {
        int Maximum { get; set; }
        int Minimum { get; set; }
        int Value { get; set; }
        event EventHandler ValueChanged;
    }

    internal interface IRadioGroupBinder : IControlBinder {
        void Bind(IEnum ichoice, params RadioButton[] group);
    }

    /// <summary>
    /// Maps one boolean onto two radio buttons, one for true and one for false.
    /// </summary>
    internal interface IRadioPairBinder : IControlBinder {
        void Bind(IBoolean iBoolean, RadioButton radioButtonTrue, RadioButton radioButtonFalse);

        bool Binded { get; }
    }

    /// <summary>
    /// Selection is reachable both by index and by item, with separate events for changes to the
    /// contents and to the selection.
    /// </summary>
    public interface ISingleSelection {
        void Add(object item);
        IEnumerator GetEnumerator();
        bool HasValidSelection();

        bool IsEmptySet { get; }
        int SelectedIndex { get; set; }
        object SelectedItem { get; set; }
        event EventHandler CollectionChanged;
        event EventHandler SelectionChanged;
    }

    internal interface ITextBoxBinder : IControlBinder {
        void Bind(ITextField textField, TextBox textBox, bool autoTrim);
        void Bind(ITextField textField, TextBox textBox);
    }

    public interface ITextField {
        string Text { get; set; }
        event EventHandler TextChanged;
    }

    internal interface ITrackBarBinder : IControlBinder {
        void Bind(INumericalField numericalField, TrackBar trackBar);
    }
}

namespace VpxClient.Common.ControlBinding {
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Makes the binders a page uses and keeps them, so that UnbindAll detaches them all at once.
    /// </summary>
    internal class ControlBinder {
        /// <summary>
        /// Holds every binder made here, in creation order, until UnbindAll empties the list.
        /// </summary>
        private readonly List<IControlBinder> mBinders = new List<IControlBinder>();

        /// <summary>
        /// Takes data first and control second, but ComboBoxBinder.Bind receives them in the
        /// reverse order; the returned interface gives the caller Binded and the Validating event.
        /// </summary>
        public IComboBoxBinder Bind(ISingleSelection data, ComboBox combo) {
            ComboBoxBinder binder = new ComboBoxBinder();
            binder.Bind(combo, data);
            mBinders.Add(binder);
            return binder;
        }

        /// <summary>
        /// Takes a plain array rather than params, so the caller builds the RadioButton array that
        /// is forwarded.
        /// </summary>
        public IRadioGroupBinder Bind(IEnum ichoice, RadioButton[] group) {
            RadioGroupBinder binder = new RadioGroupBinder();
            binder.Bind(ichoice, group);
            mBinders.Add(binder);
            return binder;
        }

        /// <summary>
        /// Unbinds in creation order, then clears the list so that a second call does nothing and
        /// no binder is unbound twice.
        /// </summary>
        public void UnbindAll() {
            foreach (IControlBinder binder in mBinders)
                binder.Unbind();
            mBinders.Clear();
        }
    }
}
