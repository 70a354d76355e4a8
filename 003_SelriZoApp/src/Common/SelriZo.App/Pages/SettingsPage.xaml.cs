/*
 * Keeps a settings form and a row model in step in both directions. Update_* methods copy a model
 * value into a bound control when the phase mask says the update is due, and UpdateTwoWay_*
 * methods copy a control's current value back into the matching dataRoot property. A tracking
 * class hooks the editable controls, through a property-changed callback or, for text boxes, the
 * LostFocus event, and reaches the binding object only through a weak reference, so a control's
 * handler does not keep that object alive. The second binding class declares its own model root,
 * flags and control fields, and its constructor creates its tracker before anything can use it.
 */
using System;
using System.Diagnostics;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using System.Text.Json;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.Win32;
using SelriZo.App.Models;
using Windows.Foundation;

namespace IxlaNia.Pages
{
    public sealed partial class SettingsPage : Page
    {
        private partial class SettingsPage_obj41_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, global::IxlaNia.Pages.SettingsPage.ISettingsPage_Bindings
        {
            /// <summary>
            /// Pushes the model's TimeLockEnd string into the text box obj78. Edits flow the other
            /// way through obj78's LostFocus listener and UpdateTwoWay_78_Text.
            /// </summary>
            private void Update_TimeLockEnd(string obj, int phase)
            {
                // The mask accepts phase 0 plus bits 30 and 31, the same bits the second class
                // names DATA_CHANGED and NOT_PHASED. For example, phase 1 << 31 ANDs to a nonzero
                // value, so the text is set. Phase 1 << 2 (4) ANDs to 0, so the update is skipped.
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj78, obj, null);
            }
            /// <summary>
            /// Sets obj79's IsOn from TimeLockEnabled. obj79 also has an IsOn change callback, so a
            /// value that flips the switch here triggers UpdateTwoWay_79_IsOn, which writes the
            /// same value straight back to the model whenever initialized is true.
            /// </summary>
            private void Update_TimeLockEnabled(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj79, obj);
            }
            /// <summary>
            /// Uses the same phase test as the other Update_* methods. obj81 is the switch whose
            /// IsOn changes flow back through UpdateTwoWay_81_IsOn to
            /// RequireManualApprovalForMismatches.
            /// </summary>
            private void Update_RequireManualApprovalForMismatches(bool obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj81, obj);
            }
            /// <summary>
            /// Selects the combo box entry whose value matches HardLimitAction. The reverse path in
            /// UpdateTwoWay_83_SelectedValue casts SelectedValue to string, so the combo box's
            /// values have to be strings for the round trip to work.
            /// </summary>
            private void Update_HardLimitAction(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedValue(obj83, obj, null);
            }
            /// <summary>
            /// Mirrors Update_HardLimitAction for obj85 and NearLimitAction, including the string
            /// requirement on the reverse path.
            /// </summary>
            private void Update_NearLimitAction(string obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedValue(obj85, obj, null);
            }
            /// <summary>
            /// The int model value widens to double for NumberBox.Value, so 5 becomes 5.0.
            /// UpdateTwoWay_87_Value casts back with (int), which truncates toward zero, so a typed
            /// 5.7 is stored as 5 and the box then no longer matches the model.
            /// </summary>
            private void Update_MaxDailyTrades(int obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj87, obj);
            }
            /// <summary>
            /// Takes the same int-to-double path as MaxDailyTrades and is paired with
            /// UpdateTwoWay_89_Value, which truncates on the way back to MaxOpenPositions.
            /// </summary>
            private void Update_MaxOpenPositions(int obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj89, obj);
            }
            /// <summary>
            /// RiskWarningBuffer is a double, so it reaches the number box with no conversion, and
            /// UpdateTwoWay_91_Value stores the box's Value back unchanged.
            /// </summary>
            private void Update_RiskWarningBuffer(double obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj91, obj);
            }
            /// <summary>
            /// Writes AccountBalanceFloor into obj93. The reverse direction is
            /// UpdateTwoWay_93_Value, which also passes the double through as it is.
            /// </summary>
            private void Update_AccountBalanceFloor(double obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 30) | (1 << 31))) != 0)
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj93, obj);
            }

            /// <summary>
            /// Lets control callbacks find their binding object without holding it strongly. Each
            /// listener lambda closes over this tracker, and the tracker reaches the binding object
            /// only through weakRefToBindingObj.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2605")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class SettingsPage_obj41_BindingsTracking
            {
                /// <summary>
                /// Set once by the constructor. TryGetBindingObject clears it to null when the
                /// target has been collected, and once null it stays null for the life of the
                /// tracker.
                /// </summary>
                private global::System.WeakReference<SettingsPage_obj41_Bindings> weakRefToBindingObj;

                public SettingsPage_obj41_BindingsTracking(SettingsPage_obj41_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<SettingsPage_obj41_Bindings>(obj);
                }

                /// <summary>
                /// Returns the live binding object, or null once it has been collected. Every
                /// listener callback below checks for null and does nothing in that case, so
                /// control changes made after the binding object is gone are dropped.
                /// </summary>
                public SettingsPage_obj41_Bindings TryGetBindingObject()
                {
                    SettingsPage_obj41_Bindings bindingObject = null;
                    // A null reference means an earlier call already found the target gone, so the
                    // method returns null without touching the weak reference again.
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObject);
                        // TryGetTarget leaves bindingObject null when the target has been
                        // collected. The reference is then dropped and ReleaseAllListeners is
                        // called, so later calls return null straight away.
                        if (bindingObject == null)
                        {
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }

                    return bindingObject;
                }
                public void ReleaseAllListeners()
                {
                }
                /// <summary>
                /// Registers on IsOnProperty, so the callback runs on every change of the switch,
                /// whether the user flips it or Update code sets it. The lambda captures the
                /// tracker, not the binding object, and looks that object up each time it fires.
                /// </summary>
                public void RegisterTwoWayListener_42(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                    {
                        // The lookup happens at call time rather than at registration, so a
                        // binding object collected in between is noticed here.
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_42_IsOn();
                        }
                    });
                }
                /// <summary>
                /// Listens to the combo box's Text property rather than SelectedValue, so AccountID
                /// follows the text shown or typed in obj43 and not a selected item's value.
                /// </summary>
                public void RegisterTwoWayListener_43(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ComboBox.TextProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_43_Text();
                        }
                    });
                }
                /// <summary>
                /// Number box listeners fire on ValueProperty changes. The same pattern repeats for
                /// the number boxes below, each calling its own UpdateTwoWay_NN_Value.
                /// </summary>
                public void RegisterTwoWayListener_45(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_45_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_47(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_47_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_49(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_49_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_51(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_51_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_53(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_53_Value();
                        }
                    });
                }
                /// <summary>
                /// The Value change reaches UpdateTwoWay_58_Value, which truncates it to an int
                /// before storing EmergencySlTicks.
                /// </summary>
                public void RegisterTwoWayListener_58(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_58_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_60(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_60_Value();
                        }
                    });
                }
                /// <summary>
                /// The same IsOn pattern as RegisterTwoWayListener_42, here feeding
                /// EmergencySlEnabled through UpdateTwoWay_62_IsOn.
                /// </summary>
                public void RegisterTwoWayListener_62(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_62_IsOn();
                        }
                    });
                }
                public void RegisterTwoWayListener_64(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_64_IsOn();
                        }
                    });
                }
                public void RegisterTwoWayListener_66(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_66_Value();
                        }
                    });
                }
                /// <summary>
                /// Watches SelectedValueProperty from Selector, the base of ComboBox, so only a
                /// change of selection, not typed text, updates NewsFilterImpact.
                /// </summary>
                public void RegisterTwoWayListener_68(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_68_SelectedValue();
                        }
                    });
                }
                public void RegisterTwoWayListener_70(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_70_IsOn();
                        }
                    });
                }
                /// <summary>
                /// Text boxes push only on LostFocus, not on every Text change. DailyLossResetTime
                /// gets the text once the user leaves the box, and typing alone leaves the model
                /// untouched.
                /// </summary>
                public void RegisterTwoWayListener_72(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (sender, e) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_72_Text();
                        }
                    };
                }
                /// <summary>
                /// FridayAutoFlattenTime is updated the same way, only when obj73 loses focus.
                /// </summary>
                public void RegisterTwoWayListener_73(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (sender, e) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_73_Text();
                        }
                    };
                }
                public void RegisterTwoWayListener_75(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_75_IsOn();
                        }
                    });
                }
                /// <summary>
                /// TimeLockStart follows the same LostFocus rule as the other text boxes.
                /// </summary>
                public void RegisterTwoWayListener_77(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (sender, e) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_77_Text();
                        }
                    };
                }
                /// <summary>
                /// Because this hooks LostFocus rather than Text, Update_TimeLockEnd setting
                /// obj78.Text does not echo back into TimeLockEnd, unlike the switch and number box
                /// listeners, which fire on any property change.
                /// </summary>
                public void RegisterTwoWayListener_78(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (sender, e) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_78_Text();
                        }
                    };
                }
                public void RegisterTwoWayListener_79(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_79_IsOn();
                        }
                    });
                }
                public void RegisterTwoWayListener_81(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_81_IsOn();
                        }
                    });
                }
                /// <summary>
                /// Uses the same SelectedValue listener as RegisterTwoWayListener_68, feeding
                /// HardLimitAction through UpdateTwoWay_83_SelectedValue.
                /// </summary>
                public void RegisterTwoWayListener_83(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_83_SelectedValue();
                        }
                    });
                }
                public void RegisterTwoWayListener_85(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_85_SelectedValue();
                        }
                    });
                }
                /// <summary>
                /// This is the first of four number box listeners whose values feed the fields
                /// Update_MaxDailyTrades through Update_AccountBalanceFloor write, closing each
                /// round trip.
                /// </summary>
                public void RegisterTwoWayListener_87(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_87_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_89(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_89_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_91(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_91_Value();
                        }
                    });
                }
                public void RegisterTwoWayListener_93(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty, (sender, prop) =>
                    {
                        SettingsPage_obj41_Bindings bindingObj = TryGetBindingObject();
                        if (bindingObj != null)
                        {
                            bindingObj.UpdateTwoWay_93_Value();
                        }
                    });
                }
            }

            /// <summary>
            /// Writes the switch state into Enabled. The guard drops any call made before
            /// initialized is set or while dataRoot is null, so such callbacks leave the model
            /// untouched and do not throw.
            /// </summary>
            private void UpdateTwoWay_42_IsOn()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.Enabled = obj42.IsOn;
                }
            }
            /// <summary>
            /// Copies the combo box's Text, which may be typed text rather than a selected item's
            /// value, into AccountID.
            /// </summary>
            private void UpdateTwoWay_43_Text()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.AccountID = obj43.Text;
                }
            }
            /// <summary>
            /// NumberBox.Value is a double and is assigned to Multiplier as it is, with no
            /// rounding.
            /// </summary>
            private void UpdateTwoWay_45_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.Multiplier = obj45.Value;
                }
            }
            private void UpdateTwoWay_47_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.DailyMaxLoss = obj47.Value;
                }
            }
            private void UpdateTwoWay_49_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.DailyProfitTarget = obj49.Value;
                }
            }
            private void UpdateTwoWay_51_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.TrailingDrawdownLimit = obj51.Value;
                }
            }
            private void UpdateTwoWay_53_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.ContractLimit = obj53.Value;
                }
            }
            /// <summary>
            /// The (int) cast truncates toward zero, so a box value of 12.9 becomes 12 ticks and
            /// -2.5 becomes -2.
            /// </summary>
            private void UpdateTwoWay_58_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.EmergencySlTicks = (int)obj58.Value;
                }
            }
            private void UpdateTwoWay_60_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.EmergencyRiskValue = obj60.Value;
                }
            }
            private void UpdateTwoWay_62_IsOn()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.EmergencySlEnabled = obj62.IsOn;
                }
            }
            private void UpdateTwoWay_64_IsOn()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.NewsFilterFlattenBefore = obj64.IsOn;
                }
            }
            private void UpdateTwoWay_66_Value()
            {
                if (initialized && dataRoot != null)
                {
                    // Uses the same truncating cast as EmergencySlTicks, so 30.5 minutes is stored
                    // as 30.
                    dataRoot.NewsFilterBufferMin = (int)obj66.Value;
                }
            }
            private void UpdateTwoWay_68_SelectedValue()
            {
                if (initialized && dataRoot != null)
                {
                    // The (string) cast yields null when SelectedValue is null and throws
                    // InvalidCastException if the selected value is not a string.
                    dataRoot.NewsFilterImpact = (string)obj68.SelectedValue;
                }
            }
            private void UpdateTwoWay_70_IsOn()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.NewsFilterEnabled = obj70.IsOn;
                }
            }
            private void UpdateTwoWay_72_Text()
            {
                if (initialized && dataRoot != null)
                {
                    // The text is stored as typed. Nothing here parses or checks it as a time.
                    dataRoot.DailyLossResetTime = obj72.Text;
                }
            }
            private void UpdateTwoWay_73_Text()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.FridayAutoFlattenTime = obj73.Text;
                }
            }
            private void UpdateTwoWay_75_IsOn()
            {
                if (initialized && dataRoot != null)
                {
                    // The switch state goes to FridayAutoFlatten. This is independent of
                    // FridayAutoFlattenTime, which only changes when obj73 loses focus.
                    dataRoot.FridayAutoFlatten = obj75.IsOn;
                }
            }
            private void UpdateTwoWay_77_Text()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.TimeLockStart = obj77.Text;
                }
            }
            private void UpdateTwoWay_78_Text()
            {
                if (initialized && dataRoot != null)
                {
                    // TimeLockEnd receives obj78's raw text. This method runs only from the
                    // LostFocus listener, so text set by Update_TimeLockEnd never comes back
                    // through here.
                    dataRoot.TimeLockEnd = obj78.Text;
                }
            }
            private void UpdateTwoWay_79_IsOn()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.TimeLockEnabled = obj79.IsOn;
                }
            }
            private void UpdateTwoWay_81_IsOn()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.RequireManualApprovalForMismatches = obj81.IsOn;
                }
            }
            private void UpdateTwoWay_83_SelectedValue()
            {
                if (initialized && dataRoot != null)
                {
                    // HardLimitAction gets the selected value cast to string, and a non-string
                    // value throws here.
                    dataRoot.HardLimitAction = (string)obj83.SelectedValue;
                }
            }
            private void UpdateTwoWay_85_SelectedValue()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.NearLimitAction = (string)obj85.SelectedValue;
                }
            }
            private void UpdateTwoWay_87_Value()
            {
                if (initialized && dataRoot != null)
                {
                    // The cast truncates, so 3.9 in the box gives 3 daily trades.
                    dataRoot.MaxDailyTrades = (int)obj87.Value;
                }
            }
            private void UpdateTwoWay_89_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.MaxOpenPositions = (int)obj89.Value;
                }
            }
            private void UpdateTwoWay_91_Value()
            {
                if (initialized && dataRoot != null)
                {
                    dataRoot.RiskWarningBuffer = obj91.Value;
                }
            }
            private void UpdateTwoWay_93_Value()
            {
                if (initialized && dataRoot != null)
                {
                    // AccountBalanceFloor keeps the full double from the box, so 1000.75 stays
                    // 1000.75.
                    dataRoot.AccountBalanceFloor = obj93.Value;
                }
            }
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2605")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private partial class SettingsPage_obj102_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, global::IxlaNia.Pages.SettingsPage.ISettingsPage_Bindings
        {
            /// <summary>
            /// As an int, 1 &lt;&lt; 31 is the sign bit, so NOT_PHASED equals int.MinValue
            /// (-2147483648). It still tests correctly under the bitwise AND masks the Update_*
            /// methods use.
            /// </summary>
            private const int NOT_PHASED = (1 << 31);
            /// <summary>
            /// 1 &lt;&lt; 30 is 1073741824. Together with NOT_PHASED and bit 0, it makes up the
            /// mask the Update_* methods test.
            /// </summary>
            private const int DATA_CHANGED = (1 << 30);

            /// <summary>
            /// The model row the controls bind to, typed as Nt8FollowerConfigRow, so its properties
            /// can be assigned without casts.
            /// </summary>
            private global::SelriZo.App.Models.Nt8FollowerConfigRow dataRoot;
            /// <summary>
            /// The flag the two-way writes check. While it is false they leave dataRoot alone.
            /// </summary>
            private bool initialized = false;
            private bool removedDataContextHandler = false;

            /// <summary>
            /// Held as a plain WeakReference, unlike the control fields below, which are strong
            /// references.
            /// </summary>
            private global::System.WeakReference obj102;
            /// <summary>
            /// The control fields that follow hold the same kinds of controls, in the same order,
            /// as obj42 through obj93 in the first binding class, each with an id 61 higher; for
            /// example, obj42 pairs with obj103 and obj93 with obj154.
            /// </summary>
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj103;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj104;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj106;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj108;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj110;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj112;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj114;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj119;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj121;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj123;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj125;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj127;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj129;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj131;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj133;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj134;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj136;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj138;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj139;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj140;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj142;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj144;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj146;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj148;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj150;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj152;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj154;

            /// <summary>
            /// Owns the weak link back to this object that control listeners use to reach it.
            /// </summary>
            private SettingsPage_obj102_BindingsTracking bindingsTracking;

            /// <summary>
            /// Creates the tracker at construction, so it exists before any listener can be
            /// registered on it. The tracker keeps only a weak reference to this object.
            /// </summary>
            public SettingsPage_obj102_Bindings()
            {
                bindingsTracking = new SettingsPage_obj102_BindingsTracking(this);
            }
        }
    }
}
