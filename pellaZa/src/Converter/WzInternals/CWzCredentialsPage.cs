using System;
using System.Windows.Forms;

using VirtualInfrastructure;

using VpxClientCommon;
using VpxClientCommon.Util;
using VpxClientCommon.WizardFramework;

using Dorsalix.Converter;
using Dorsalix.Converter.Fault;

using pellaZa.AddHostWizard;
using pellaZa.Common;
using pellaZa.Common.WizardModel;

namespace pellaZa.Converter.WzInternals {
   /// <summary>
   /// The plugin conversion wizard page used to supply the credentials
   /// and network address of the source machine.
   /// </summary>
   /// <remarks>
   /// Also serves to handle the discovery and verification of the SSL
   /// certificate presented by the source agent.
   /// </remarks>
   ///
   internal class CWzCredentialsPage : CWzPageBase {
      /// <summary>
      /// Flag to indicate that a tentative preparation has been started.
      /// </summary>
      /// <seealso cref="StartVMPrepare"/>
      /// <seealso cref="OnPrepareCompleted"/>
      ///
      private bool _inPrepare;

      /// <summary>
      /// Flag to indicate that a related confirmation dialog is open.
      /// </summary>
      /// This flag serves to prevent race conditions between completions
      ///    of the <i>prepare</i> operation and modal dialogs.
      ///
      /// Such race conditions are very undesirable. For example, if the
      /// completion handler is called while the cancellation confirmation
      /// dialog is open, it might be interpreted as the user's answer to
      /// the confirmation and may commit the wizard, while also potentially
      /// orhpaning the progress dialog and leaving the wizard with no exit
      /// path.
      ///
      /// This flag indicates to the completion handler that the confirmation
      /// dialog is open and that it should delay the handling of completion
      /// until the dialog is closed. The needed code must take extra care
      /// to dissipate such race conditions.
      ///
      /// <seealso cref="VetoCancel"/>
      /// <seealso cref="OnPrepareCompleted"/>
      ///
      private bool _cancelShown;

      /// <summary>
      /// The thumbprint specified by the user for two-step connectivity
      /// setup.
      /// </summary>
      /// <remarks>
      /// Initialized when the user confirms the thumbprint and used to
      /// commit the conversion when the second connection confirms it.
      /// </remarks>
      /// <seealso cref="OnFaultSSLVerification"/>
      /// <seealso cref="StartVMPrepare"/>
      /// <seealso cref="OnPrepareCompleted"/>
      ///
      private string _confirmedThumbprint;

      /// <summary>
      /// The completion of the <i>prepare</i> operation that arrived while
      /// the cancellation dialog was open.
      /// </summary>
      /// <remarks>
      /// Delivered once the dialog has been closed.
      /// </remarks>
      /// <seealso cref="VetoCancel"/>
      /// <seealso cref="OnPrepareCompleted"/>
      ///
      private MethodInvoker _deferredCall;

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;


      private System.Windows.Forms.TextBox tbUser;
      private System.Windows.Forms.TextBox tbPassword;
      private System.Windows.Forms.TextBox tbAddress;
      private System.Windows.Forms.RadioButton rbLinux;
      private System.Windows.Forms.RadioButton rbWindows;
      private System.Windows.Forms.Label label1;

      /// <summary>
      /// Initializes the page.
      /// </summary>
      ///
      public CWzCredentialsPage() {
         InitializeComponent();
      }
      
      /// <summary>
      /// Initializes this page with specific wizard configuration.
      /// </summary>
      ///
      public CWzCredentialsPage(ConvertWz owner) : base(owner) {
         InitializeComponent();

         //
         // Wizard step configuration
         //
         this.mTitle      = PluginResource.ConvWZ_Credentials_Title;
         this.mSubtitle   = PluginResource.ConvWZ_Credentials_Subtitle;
         this.mTocEntry   = PluginResource.ConvWZ_Credentials_TocTitle;

         //
         // Event subscriptions
         //
         base.BeginValidateData += ValidateAsync;
      }

      /// <summary>
      /// Called when the page gains focus and allows it to be configured.
      /// </summary>
      ///
      protected override void OnPageInitialize() {
         CWzViewModel.LiveSourceSpec liveSource = (CWzViewModel.LiveSourceSpec)Model.Source.Value;

         // The fields are filled from the model's stored source, so going back and forth keeps
         // earlier entries; the user and password are not restored here.
         this.tbAddress.Text = liveSource.SourceAddress;
         // If the type is not Linux, the designer default of Windows stays checked.
         this.rbLinux.Checked = liveSource.SourceType == CWzViewModel.LiveSourceType.Linux;

         //
         // Do not let the null values overwrite the labels with mandatory fields
         //
         SetMandatoryField(this.tbUser);
         SetMandatoryField(this.tbPassword);
         SetMandatoryField(this.tbAddress);
      }

      /// <summary>
      /// Called after the page has been shown and allows for startup actions
      /// that rely on the appearance of the UI.
      /// </summary>
      ///
      protected override void OnPageShown() {
         //
         // Given the state of the conversion parameters, a two-step
         // procedure may have been in effect already. When that is the
         // case, we need to avoid local attempts at configuration and
         // validation of the parameters.  Otherwise, the cross-connection
         // parameter consistency may break and we will see more SSL
         // errors after commiting the parameters.
         //
         if (Model.SourceSSLThumbprint.IsValid) {
            // Cannot be passive and perform async validation
            this.Enabled = false;
         } else {
            // Focus goes to the user name only when the fields are editable; with a committed
            // thumbprint the page is disabled instead.
            this.ActiveControl = tbUser;
         }
      }

      /// <summary>
      /// Completes the regular validation of page data.
      /// </summary>
      /// <remarks>
      /// As part of validating page data, the page kicks off a long-running
      /// operation as well that performs first pass of parameter verification
      /// on the server using the (parametrized) <i>prepare</i> operation.
      /// 
      /// <para>
      /// The method completes asynchronously.
      /// </para>
      /// </remarks>
      /// 
      /// <seealso cref="StartVMPrepare"/>
      /// <seealso cref="OnPrepareCompleted"/>
      ///
      private bool ValidateAsync(ValidatePageDataArgs e) {
         // Once a thumbprint has been committed, the prepare must not be repeated with new field
         // values, because the agent connection was set up with the committed parameters. The page
         // is also disabled in OnPageShown for this case.
         if (Model.SourceSSLThumbprint.IsValid) {
            // SSL thumbprint has been verified, skip the agent
            // connection setup (already done)
            e.EndValidateData(PageValidationResult.Success);
            return true;
         }

         CWzViewModel.LiveSourceSpec newSource = new CWzViewModel.LiveSourceSpec(
               this.tbUser.Text,
               this.tbPassword.Text,
               this.tbAddress.Text,
               this.rbWindows.Checked ? CWzViewModel.LiveSourceType.Windows : CWzViewModel.LiveSourceType.Linux
               );

         // The new spec replaces the model's source only if it validates; on failure the error's
         // Target selects which field gets focus.
         ModelValidationResult result = Model.Source.ValidateAndSet(newSource);

         if (!(bool)result) {
            Dialogs.ShowError(result.ErrorMessage, PluginResource.Common_Util_Error);

            switch (result.Target) {
            // Only the targets "user", "pass" and "addr" move focus; any other target leaves focus
            // where it is.
            case "user":
               this.ActiveControl = tbUser;
               break;
            case "pass":
               this.ActiveControl = tbPassword;
               break;
            case "addr":
               this.ActiveControl = tbAddress;
               break;
            }

            // Validation is always ended exactly once on each path, either here, or later by the
            // prepare completion or the fault handlers.
            e.EndValidateData(PageValidationResult.Fail);
         } else {
            StartVMPrepare(e);
         }

         return true;
      }

      /// <summary>
      /// Launches the preparation of conversion process.
      /// </summary>
      /// <remarks>
      /// This is a major async operation that defines the page validation.
      /// When the preparataion call completes, it is time to validate
      /// the input parameters and decide whether to treat it as an error
      /// or proceed to the next step in the wizard.
      /// </remarks>
      ///
      /// <seealso cref="ValidateAsync"/>
      ///
      private void StartVMPrepare(ValidatePageDataArgs e) {
         Wizard.StartLongOp(PluginResource.ConvWZ_Msg_PreparingVM);

         // The page stays disabled during the prepare so the fields cannot change while the server
         // checks them; OnPrepareCompleted enables it again.
         this.Enabled = false;

         // Setting this before the call starts makes any cancel attempt from now on hit the veto
         // in VetoCancel.
         _inPrepare  = true;

         ConversionManager cMgr = Model.SourceVM.Owner.Service.ExtensionSC.ConversionManager;

         // The delegate captures e, so the same validation args reach the completion, and any
         // second pass started after thumbprint confirmation ends that same validation.
         cMgr.PrepareForConversion(
               Model.SourceVM.ManagedObject,
               Model.GetComputerSpec(_confirmedThumbprint), // thumbprint spcified by the user or auto
               delegate(MethodInvocation mi) { OnPrepareCompleted(mi, e); }
               );
      }

      /// <summary>
      /// Completion handler for the <i>prepare</i> op used to validate the user
      /// input and credentials.
      /// </summary>
      ///
      /// <seealso cref="ValidateAsync"/>
      /// <seealso cref="StartVMPrepare"/>
      ///
      private void OnPrepareCompleted(MethodInvocation mi, ValidatePageDataArgs e) {
         //
         // Check whether the 'Cancel' dialog is open and delay handling
         // of the completion event, if so, to avoid mixing the semantics
         // and preventing the conversion from being cleanly exited.
         //
         // This issue is covered further on in the 'VetoCancel' method.
         //
         if (_cancelShown) {
            // While the cancel notice is open, this completion is parked rather than handled, so
            // the modal loop cannot turn it into the answer to that notice. VetoCancel runs it
            // once the notice closes; it clears itself first so a second delivery finds no stale
            // delegate.
            this._deferredCall = delegate { 
               this._deferredCall = null;
               OnPrepareCompleted(mi, e); 
            };
            return;
         }

         // This is cleared only on the real handling pass, not when the completion is parked, so
         // VetoCancel keeps refusing cancel until the result has been processed.
         _inPrepare = false;

         this.Enabled = true;

         Wizard.StopLongOp();

         if (null != mi.Error) {
            // Fault types are checked before the generic path: a pending reboot and an unverified
            // certificate each have their own recovery, and every other error marks the page
            // invalid.
            if (mi.Error is AgentRebootPending) {
               OnFaultAgentRebootPending(mi, e);
            } else if (mi.Error is ConversionSourceSSLVerification) {
               OnFaultSSLVerification(mi, e);
            } else {
               // Other faults are first passed through FixXHMErrors with the service before they
               // are shown.
               var fixedEx = ErrorUtils.FixXHMErrors(mi.Error, Model.SourceVM.Owner.Service.VCService);
               Dialogs.ShowException(this, fixedEx);
               e.EndValidateData(PageValidationResult.Fail);
            }
         } else {
            //
            // SSL thumbprint has been verified -- either because this is
            // the second pass for the operation or because the connection
            // to the agent was automatically trusted.
            //

            if (null == _confirmedThumbprint) {
               //
               // Either auto-validation or first pass of manual SSL
               // thumbprint verification. Either way, this needs to
               // be remembered and transmitted to the server in order
               // to build the SSL connection next to the agent.
               //
               Model.SourceSSLThumbprint.Set((string)mi.ReturnValue);

               //
               // Now that prepare has completed, it is good time to
               // configure the cleanup process.
               //
               SetupUnprepareOnCancel();
            } else {
               //
               // Second pass of manual SSL thumbprint verification.
               // Here, the validation is done by definition, so the
               // cached thumbprint is committed.
               //
               Model.SourceSSLThumbprint.Set(_confirmedThumbprint);

               SetupUnprepareOnCancel();
            }

            e.EndValidateData(PageValidationResult.Success);
         }
      }

      /// <summary>
      /// Completion path for a completion in a fault state where we rely
      /// on a server-side component being reboot to advance the process.
      /// </summary>
      /// <remarks>
      /// This path applies for Linux only.
      /// </remarks>
      private void OnFaultAgentRebootPending(MethodInvocation mi, ValidatePageDataArgs e) {
         Wizard.EarlyExit(PluginResource.ConvWZ_Msg_Reboot_TocTitle,
               PluginResource.ConvWZ_Msg_Reboot_Title,
               PluginResource.ConvWZ_Msg_Reboot_Message,
               MessageBoxIcon.Asterisk);

         // OK is returned here although the prepare failed, because EarlyExit has already switched
         // the wizard to its reboot exit path.
         e.EndValidateData(PageValidationResult.Success);
      }

      /// <summary>
      /// Completion path that handles a SSL verification error encountered
      /// while credential validation.
      /// </summary>
      /// <remarks>
      /// This is the most common instance where the server sends us back
      /// a thumbprint and we can use the SSL verification subsystem to
      /// inform the user about the state of the world and help them accept
      /// the certificate cleanly.
      /// </remarks>
      ///
      private void OnFaultSSLVerification(MethodInvocation mi, ValidatePageDataArgs e) {
         // The thumbprint comes from the fault, so the user confirms the certificate the server
         // actually saw.
         ConversionSourceSSLVerification fault = (ConversionSourceSSLVerification)mi.Error;

         string thumbprint = fault.SslThumbprint;
         CWzViewModel.LiveSourceType type = ((CWzViewModel.LiveSourceSpec)Model.Source.Value).SourceType;

         SSLInfoForm.Config cfg = null;

         // Any type other than Windows gets the Linux SSH wording.
         if (type == CWzViewModel.LiveSourceType.Windows) {
            cfg = new SSLInfoForm.Config(PluginResource.ConvWZ_SSL_WinAgent_MainMsg, thumbprint);
            cfg.ThumbprintMessage = PluginResource.ConvWZ_SSL_WinAgent_ThumbMsg;
            cfg.ActionMessage = PluginResource.ConvWZ_SSL_WinAgent_ActionMsg;
         } else {
            cfg = new SSLInfoForm.Config(PluginResource.ConvWZ_SSL_LinSSH_MainMsg, thumbprint);
            cfg.ThumbprintMessage = PluginResource.ConvWZ_SSL_LinSSH_ThumbMsg;
            cfg.ActionMessage = PluginResource.ConvWZ_SSL_LinSSH_ActionMsg;
         }

         // Run returns true only when the user accepts; prepare is then started again using the
         // confirmed thumbprint.
         if (SSLInfoForm.Run(this, cfg)) {
            // The accepted thumbprint is kept so that the second prepare sends it in the computer
            // spec, and so that OnPrepareCompleted takes the second-pass branch and commits this
            // value instead of the returned one.
            _confirmedThumbprint = thumbprint;

            // User agreed, this page validation route marked as complete
            StartVMPrepare(e);
         } else {
            // Clearing the thumbprint means a later retry starts again as a first pass, with no
            // thumbprint sent.
            _confirmedThumbprint = null;

            // Not accepted, wizard cannot just proceed
            e.EndValidateData(PageValidationResult.Fail);
         }
      }

      /// <summary>
      /// A custom method responsible for vetoing the cancellation of wizard
      /// under certain conditions where attempted cancellation causes corner
      /// cases resulting in no remediation path being available to the user
      /// afterwards.
      /// </summary>
      /// <remarks>
      /// As part of validating page data, the page kicks off a long-running
      /// operation as well. During that operation, the info panel and progress
      /// bar are overlaid on the page.
      /// 
      /// <para>
      /// If the user tries to cancel the wizard while the operation is running,
      /// a pop-up explains why the cancellation cannot proceed.
      /// </para>
      /// 
      /// <para>
      /// This method tells the wizard to abort the cancellation. When the
      /// current step completes, the state of the controls is updated and
      /// the cancel can be retried.
      /// </para>
      /// </remarks>
      ///
      public override bool VetoCancel() {
         // Cancel is vetoed only while a prepare is outstanding; once its completion has run,
         // _inPrepare is false and the wizard may cancel normally.
         if (!_inPrepare) {
            // No prepare currently on-going, so veto condition
            // does not apply
            return false;
         }

         //
         // Current wizard is in the 'prepare' phase of the connection
         // and the user wants to back down. From here on, start the
         // veto and explanation condition
         //

         //
         // The dialog could make our iterrupted synchronous operation
         // complete due to the internal message loop. Using a field
         // to control this avoids all that. Not proud.
         //
         _cancelShown = true; 
         MessageBox.Show(
               this,
               PluginResource.ConvWZ_Msg_PreparingVM_CantCancel_Message,
               PluginResource.ConvWZ_Msg_PreparingVM_CantCancel_Title,
               MessageBoxButtons.OK,
               MessageBoxIcon.Information
               );
         // This must be reset before the deferred call below runs; otherwise OnPrepareCompleted
         // would see the flag still set and park itself again, leaving the completion undelivered.
         _cancelShown = false;

         // Check for deferred completion handler and deliver the
         // interrupted call if one is available.
         if (null != _deferredCall) {
            // The deferred completion runs here, after _cancelShown is false again, so it takes
            // the normal path: it re-enables the page, stops the progress overlay and ends
            // validation. Cancel is still vetoed for this attempt and can be retried once the page
            // is back.
            _deferredCall();
         }

         return true;
      }

      #region Standard methods, events, properties
      /// <summary>
      /// Sets up the undo operation for situation where a cancellation
      /// will need it.
      /// </summary>
      /// 
      /// <remarks>
      /// This layer is activated after the source-side preparation has
      /// completed successfully and so a clean undo of this operation
      /// is possible where the source-side code is in the right state.
      /// </remarks>
      ///
      private void SetupUnprepareOnCancel() {
         // The handler is attached only after the first successful prepare, so cancelling before
         // then triggers no cleanup. Each successful prepare adds another handler, and each one
         // issues its own cleanup call.
         Wizard.Cancelled += delegate(object sender, System.EventArgs e) {
            ConversionManager cMgr = Model.SourceVM.Owner.Service.ExtensionSC.ConversionManager;

            // Cleanup uses the spec built without an explicit thumbprint and completes in
            // _OnCleanupCompleted, which does not drive any wizard page state.
            cMgr.CleanupAfterConversion(
                  Model.SourceVM.ManagedObject,
                  Model.GetComputerSpec(),
                  _OnCleanupCompleted
                  );
         };
      }
      
      /// <summary>
      /// Completion handler for the cleanup call.
      /// </summary>
      /// <remarks>
      /// This completion handler is different than the one for the
      /// <c>prepare</c> operation above in that it does not call
      /// any of the dialog/completion methods in the wizard machinery,
      /// because the wizard is closing at this time.
      /// </remarks>
      private void _OnCleanupCompleted(MethodInvocation mi) {
         // Show error to the user
         if (null != mi.Error) {
            VpxDebug.Log.Trace(mi.Error);
            // An error is logged and shown but not rethrown, because the wizard is already
            // closing.
            Dialogs.ShowException(mi.Error);
         }
      }
      
      /// <summary>
      /// Called when the user leaves the page.
      /// </summary>
      ///
      public override void OnDevalidate() {
         base.OnDevalidate();
      }

      /// <summary>
      /// Called when the user presses the <i>Back</i> button at the wizard
      /// and allows us to get ready and proceed with the navigation.
      /// </summary>
      ///
      public override void OnBack() {
         base.OnBack();
      }
      #endregion Standard methods, events, properties

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CWzCredentialsPage));
          this.label1 = new System.Windows.Forms.Label();
          this.rbLinux = new System.Windows.Forms.RadioButton();
          this.rbWindows = new System.Windows.Forms.RadioButton();
          this.tbUser = new System.Windows.Forms.TextBox();
          this.tbPassword = new System.Windows.Forms.TextBox();
          this.tbAddress = new System.Windows.Forms.TextBox();
          System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
          System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
          System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
          System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
          groupBox1.SuspendLayout();
          this.SuspendLayout();
          // 
          // label1
          // 
          resources.ApplyResources(this.label1, "label1");
          this.label1.Name = "label1";
          // 
          // label2
          // 
          resources.ApplyResources(label2, "label2");
          label2.Name = "label2";
          // 
          // label3
          // 
          resources.ApplyResources(label3, "label3");
          label3.Name = "label3";
          // 
          // label4
          // 
          resources.ApplyResources(label4, "label4");
          label4.Name = "label4";
          // 
          // groupBox1
          // 
          groupBox1.Controls.Add(this.rbLinux);
          groupBox1.Controls.Add(this.rbWindows);
          resources.ApplyResources(groupBox1, "groupBox1");
          groupBox1.Name = "groupBox1";
          groupBox1.TabStop = false;
          // 
          // rbLinux
          // 
          resources.ApplyResources(this.rbLinux, "rbLinux");
          this.rbLinux.Name = "rbLinux";
          this.rbLinux.TabStop = true;
          this.rbLinux.UseVisualStyleBackColor = true;
          // 
          // rbWindows
          // 
          resources.ApplyResources(this.rbWindows, "rbWindows");
          this.rbWindows.Checked = true;
          this.rbWindows.Name = "rbWindows";
          this.rbWindows.TabStop = true;
          this.rbWindows.UseVisualStyleBackColor = true;
          // 
          // tbUser
          // 
          resources.ApplyResources(this.tbUser, "tbUser");
          this.tbUser.Name = "tbUser";
          // 
          // tbPassword
          // 
          resources.ApplyResources(this.tbPassword, "tbPassword");
          this.tbPassword.Name = "tbPassword";
          this.tbPassword.UseSystemPasswordChar = true;
          // 
          // tbAddress
          // 
          resources.ApplyResources(this.tbAddress, "tbAddress");
          this.tbAddress.Name = "tbAddress";
          // 
          // $this
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(groupBox1);
          this.Controls.Add(this.tbAddress);
          this.Controls.Add(this.tbPassword);
          this.Controls.Add(this.tbUser);
          this.Controls.Add(label4);
          this.Controls.Add(label3);
          this.Controls.Add(label2);
          this.Controls.Add(this.label1);
          this.Name = "CWzCredentialsPage";
          groupBox1.ResumeLayout(false);
          groupBox1.PerformLayout();
          this.ResumeLayout(false);
          this.PerformLayout();

      }
      #endregion Component Designer generated code
   }
}
