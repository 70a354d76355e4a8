#pragma warning disable 1591

namespace IxlaNia.Pages
{
    public sealed partial class SettingsPage : 
        global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class SettingsPage_obj102_Bindings :
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ISettingsPage_Bindings
        {

            
            public void Connect(int connectionId, global::System.Object target)
            {
                switch(connectionId)
                {
                    case 102:
                        this.obj102 = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Expander>(target));
                        break;
                    case 103:
                        this.obj103 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        this.bindingsTracking.RegisterTwoWayListener_103(this.obj103);
                        break;
                    case 104:
                        this.obj104 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_104(this.obj104);
                        break;
                    case 106:
                        this.obj106 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_106(this.obj106);
                        break;
                    case 108:
                        this.obj108 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_108(this.obj108);
                        break;
                    case 110:
                        this.obj110 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_110(this.obj110);
                        break;
                    case 112:
                        this.obj112 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_112(this.obj112);
                        break;
                    case 114:
                        this.obj114 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_114(this.obj114);
                        break;
                    case 119:
                        this.obj119 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_119(this.obj119);
                        break;
                    case 121:
                        this.obj121 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_121(this.obj121);
                        break;
                    case 123:
                        this.obj123 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        this.bindingsTracking.RegisterTwoWayListener_123(this.obj123);
                        break;
                    case 125:
                        this.obj125 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        this.bindingsTracking.RegisterTwoWayListener_125(this.obj125);
                        break;
                    case 127:
                        this.obj127 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_127(this.obj127);
                        break;
                    case 129:
                        this.obj129 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_129(this.obj129);
                        break;
                    case 131:
                        this.obj131 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        this.bindingsTracking.RegisterTwoWayListener_131(this.obj131);
                        break;
                    case 133:
                        this.obj133 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_133(this.obj133);
                        break;
                    case 134:
                        this.obj134 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_134(this.obj134);
                        break;
                    case 136:
                        this.obj136 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        this.bindingsTracking.RegisterTwoWayListener_136(this.obj136);
                        break;
                    case 138:
                        this.obj138 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_138(this.obj138);
                        break;
                    case 139:
                        this.obj139 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_139(this.obj139);
                        break;
                    case 140:
                        this.obj140 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        this.bindingsTracking.RegisterTwoWayListener_140(this.obj140);
                        break;
                    case 142:
                        this.obj142 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        this.bindingsTracking.RegisterTwoWayListener_142(this.obj142);
                        break;
                    case 144:
                        this.obj144 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_144(this.obj144);
                        break;
                    case 146:
                        this.obj146 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_146(this.obj146);
                        break;
                    case 148:
                        this.obj148 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_148(this.obj148);
                        break;
                    case 150:
                        this.obj150 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_150(this.obj150);
                        break;
                    case 152:
                        this.obj152 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_152(this.obj152);
                        break;
                    case 154:
                        this.obj154 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_154(this.obj154);
                        break;
                    default:
                        break;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605")]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, global::System.Object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if(SetDataRoot(args.NewValue))
                {
                    Update();
                }
            }
            
            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;
                    SetDataRoot(item);
                    if (!removedDataContextHandler)
                    {
                        removedDataContextHandler = true;
                        var element = obj102.Target as global::Microsoft.UI.Xaml.Controls.Expander;
                        if (element != null)
                        {
                            element.DataContextChanged -= this.DataContextChangedHandler;
                        }
                    }
                    this.initialized = true;
                }

                Update_(global::WinRT.CastExtensions.As<global::SelriZo.App.Models.Nt8FollowerConfigRow>(item), 1 << (int)phase);

            }

            public void Recycle()
            {
                this.bindingsTracking.ReleaseAllListeners();
            }


            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }
            
            public void Update()
            {
                this.Update_(this.dataRoot, NOT_PHASED);
                this.initialized = true;
            }

            public void StopTracking()
            {
                this.bindingsTracking.ReleaseAllListeners();
                this.initialized = false;
            }

            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            public bool SetDataRoot(global::System.Object newDataRoot)
            {
                this.bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::SelriZo.App.Models.Nt8FollowerConfigRow>(newDataRoot);
                    return true;
                }
                return false;
            }
            
            // Update all of the bindings based on the specified phase.
            private void Update_(global::SelriZo.App.Models.Nt8FollowerConfigRow obj, int phase)
            {
                if (obj != null)
                {
                    if((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                    {
                        // {x:Bind Enabled, Mode=TwoWay}
                        this.Update_Enabled(obj.Enabled, phase);

                        // {x:Bind AccountID, Mode=TwoWay}
                        this.Update_AccountID(obj.AccountID, phase);

                        // {x:Bind Multiplier, Mode=TwoWay}
                        this.Update_Multiplier(obj.Multiplier, phase);

                        // {x:Bind DailyMaxLoss, Mode=TwoWay}
                        this.Update_DailyMaxLoss(obj.DailyMaxLoss, phase);

                        // {x:Bind DailyProfitTarget, Mode=TwoWay}
                        this.Update_DailyProfitTarget(obj.DailyProfitTarget, phase);

                        // {x:Bind TrailingDrawdownLimit, Mode=TwoWay}
                        this.Update_TrailingDrawdownLimit(obj.TrailingDrawdownLimit, phase);

                        // {x:Bind ContractLimit, Mode=TwoWay}
                        this.Update_ContractLimit(obj.ContractLimit, phase);

                        // {x:Bind EmergencySlTicks, Mode=TwoWay}
                        this.Update_EmergencySlTicks(obj.EmergencySlTicks, phase);

                        // {x:Bind EmergencyRiskValue, Mode=TwoWay}
                        this.Update_EmergencyRiskValue(obj.EmergencyRiskValue, phase);

                        // {x:Bind EmergencySlEnabled, Mode=TwoWay}
                        this.Update_EmergencySlEnabled(obj.EmergencySlEnabled, phase);

                        // {x:Bind NewsFilterFlattenBefore, Mode=TwoWay}
                        this.Update_NewsFilterFlattenBefore(obj.NewsFilterFlattenBefore, phase);

                        // {x:Bind NewsFilterBufferMin, Mode=TwoWay}
                        this.Update_NewsFilterBufferMin(obj.NewsFilterBufferMin, phase);

                        // {x:Bind NewsFilterImpact, Mode=TwoWay}
                        this.Update_NewsFilterImpact(obj.NewsFilterImpact, phase);

                        // {x:Bind NewsFilterEnabled, Mode=TwoWay}
                        this.Update_NewsFilterEnabled(obj.NewsFilterEnabled, phase);

                        // {x:Bind DailyLossResetTime, Mode=TwoWay}
                        this.Update_DailyLossResetTime(obj.DailyLossResetTime, phase);

                        // {x:Bind FridayAutoFlattenTime, Mode=TwoWay}
                        this.Update_FridayAutoFlattenTime(obj.FridayAutoFlattenTime, phase);

                        // {x:Bind FridayAutoFlatten, Mode=TwoWay}
                        this.Update_FridayAutoFlatten(obj.FridayAutoFlatten, phase);

                        // {x:Bind TimeLockStart, Mode=TwoWay}
                        this.Update_TimeLockStart(obj.TimeLockStart, phase);

                        // {x:Bind TimeLockEnd, Mode=TwoWay}
                        this.Update_TimeLockEnd(obj.TimeLockEnd, phase);

                        // {x:Bind TimeLockEnabled, Mode=TwoWay}
                        this.Update_TimeLockEnabled(obj.TimeLockEnabled, phase);

                        // {x:Bind RequireManualApprovalForMismatches, Mode=TwoWay}
                        this.Update_RequireManualApprovalForMismatches(obj.RequireManualApprovalForMismatches, phase);

                        // {x:Bind HardLimitAction, Mode=TwoWay}
                        this.Update_HardLimitAction(obj.HardLimitAction, phase);

                        // {x:Bind NearLimitAction, Mode=TwoWay}
                        this.Update_NearLimitAction(obj.NearLimitAction, phase);

                        // {x:Bind MaxDailyTrades, Mode=TwoWay}
                        this.Update_MaxDailyTrades(obj.MaxDailyTrades, phase);

                        // {x:Bind MaxOpenPositions, Mode=TwoWay}
                        this.Update_MaxOpenPositions(obj.MaxOpenPositions, phase);

                        // {x:Bind RiskWarningBuffer, Mode=TwoWay}
                        this.Update_RiskWarningBuffer(obj.RiskWarningBuffer, phase);

                        // {x:Bind AccountBalanceFloor, Mode=TwoWay}
                        this.Update_AccountBalanceFloor(obj.AccountBalanceFloor, phase);

                    }
                }
            }
            private void Update_Enabled(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(this.obj103, obj);
                }
            }
            private void Update_AccountID(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ComboBox_Text(this.obj104, obj, null);
                }
            }
            private void Update_Multiplier(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj106, obj);
                }
            }
            private void Update_DailyMaxLoss(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj108, obj);
                }
            }
            private void Update_DailyProfitTarget(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj110, obj);
                }
            }
            private void Update_TrailingDrawdownLimit(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj112, obj);
                }
            }
            private void Update_ContractLimit(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj114, obj);
                }
            }
            private void Update_EmergencySlTicks(global::System.Int32 obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj119, obj);
                }
            }
            private void Update_EmergencyRiskValue(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj121, obj);
                }
            }
            private void Update_EmergencySlEnabled(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(this.obj123, obj);
                }
            }
            private void Update_NewsFilterFlattenBefore(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(this.obj125, obj);
                }
            }
            private void Update_NewsFilterBufferMin(global::System.Int32 obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj127, obj);
                }
            }
            private void Update_NewsFilterImpact(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedValue(this.obj129, obj, null);
                }
            }
            private void Update_NewsFilterEnabled(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(this.obj131, obj);
                }
            }
            private void Update_DailyLossResetTime(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(this.obj133, obj, null);
                }
            }
            private void Update_FridayAutoFlattenTime(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(this.obj134, obj, null);
                }
            }
            private void Update_FridayAutoFlatten(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(this.obj136, obj);
                }
            }
            private void Update_TimeLockStart(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(this.obj138, obj, null);
                }
            }
            private void Update_TimeLockEnd(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(this.obj139, obj, null);
                }
            }
            private void Update_TimeLockEnabled(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(this.obj140, obj);
                }
            }
            private void Update_RequireManualApprovalForMismatches(global::System.Boolean obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(this.obj142, obj);
                }
            }
            private void Update_HardLimitAction(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedValue(this.obj144, obj, null);
                }
            }
            private void Update_NearLimitAction(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedValue(this.obj146, obj, null);
                }
            }
            private void Update_MaxDailyTrades(global::System.Int32 obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj148, obj);
                }
            }
            private void Update_MaxOpenPositions(global::System.Int32 obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj150, obj);
                }
            }
            private void Update_RiskWarningBuffer(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj152, obj);
                }
            }
            private void Update_AccountBalanceFloor(global::System.Double obj, int phase)
            {
                if ((phase & ((1 << 0) | NOT_PHASED | (1 << 30))) != 0)
                {
                    SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(this.obj154, obj);
                }
            }

            private void UpdateTwoWay_103_IsOn()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.Enabled = obj103.IsOn;
                }
            }
        
            private void UpdateTwoWay_104_Text()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.AccountID = obj104.Text;
                }
            }
        
            private void UpdateTwoWay_106_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.Multiplier = obj106.Value;
                }
            }
        
            private void UpdateTwoWay_108_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.DailyMaxLoss = obj108.Value;
                }
            }
        
            private void UpdateTwoWay_110_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.DailyProfitTarget = obj110.Value;
                }
            }
        
            private void UpdateTwoWay_112_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.TrailingDrawdownLimit = obj112.Value;
                }
            }
        
            private void UpdateTwoWay_114_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.ContractLimit = obj114.Value;
                }
            }
        
            private void UpdateTwoWay_119_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.EmergencySlTicks = (int)obj119.Value;
                }
            }
        
            private void UpdateTwoWay_121_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.EmergencyRiskValue = obj121.Value;
                }
            }
        
            private void UpdateTwoWay_123_IsOn()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.EmergencySlEnabled = obj123.IsOn;
                }
            }
        
            private void UpdateTwoWay_125_IsOn()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.NewsFilterFlattenBefore = obj125.IsOn;
                }
            }
        
            private void UpdateTwoWay_127_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.NewsFilterBufferMin = (int)obj127.Value;
                }
            }
        
            private void UpdateTwoWay_129_SelectedValue()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.NewsFilterImpact = (string)obj129.SelectedValue;
                }
            }
        
            private void UpdateTwoWay_131_IsOn()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.NewsFilterEnabled = obj131.IsOn;
                }
            }
        
            private void UpdateTwoWay_133_Text()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.DailyLossResetTime = obj133.Text;
                }
            }
        
            private void UpdateTwoWay_134_Text()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.FridayAutoFlattenTime = obj134.Text;
                }
            }
        
            private void UpdateTwoWay_136_IsOn()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.FridayAutoFlatten = obj136.IsOn;
                }
            }
        
            private void UpdateTwoWay_138_Text()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.TimeLockStart = obj138.Text;
                }
            }
        
            private void UpdateTwoWay_139_Text()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.TimeLockEnd = obj139.Text;
                }
            }
        
            private void UpdateTwoWay_140_IsOn()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.TimeLockEnabled = obj140.IsOn;
                }
            }
        
            private void UpdateTwoWay_142_IsOn()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.RequireManualApprovalForMismatches = obj142.IsOn;
                }
            }
        
            private void UpdateTwoWay_144_SelectedValue()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.HardLimitAction = (string)obj144.SelectedValue;
                }
            }
        
            private void UpdateTwoWay_146_SelectedValue()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.NearLimitAction = (string)obj146.SelectedValue;
                }
            }
        
            private void UpdateTwoWay_148_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.MaxDailyTrades = (int)obj148.Value;
                }
            }
        
            private void UpdateTwoWay_150_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.MaxOpenPositions = (int)obj150.Value;
                }
            }
        
            private void UpdateTwoWay_152_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.RiskWarningBuffer = obj152.Value;
                }
            }
        
            private void UpdateTwoWay_154_Value()
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.AccountBalanceFloor = obj154.Value;
                }
            }
        
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605")]
            private partial class SettingsPage_obj102_BindingsTracking
            {
                global::System.WeakReference<SettingsPage.SettingsPage_obj102_Bindings> weakRefToBindingObj; 

                public SettingsPage_obj102_BindingsTracking(SettingsPage.SettingsPage_obj102_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<SettingsPage.SettingsPage_obj102_Bindings>(obj);
                }

                public SettingsPage.SettingsPage_obj102_Bindings TryGetBindingObject()
                {
                    SettingsPage.SettingsPage_obj102_Bindings bindingObject = null;
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObject);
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
                    return;
                }

                public void RegisterTwoWayListener_103(global::Microsoft.UI.Xaml.Controls.ToggleSwitch sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ToggleSwitch.IsOnProperty,
                            (sender, prop) =>
                            {
                                SettingsPage.SettingsPage_obj102_Bindings bindingObject = TryGetBindingObject();
                                if (bindingObject != null)
                                {
                                    bindingObject.UpdateTwoWay_103_IsOn();
                                }
                            } );
                }
                public void RegisterTwoWayListener_104(global::Microsoft.UI.Xaml.Controls.ComboBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.ComboBox.TextProperty,
                            (sender, prop) =>
                            {
                                SettingsPage.SettingsPage_obj102_Bindings bindingObject = TryGetBindingObject();
                                if (bindingObject != null)
                                {
                                    bindingObject.UpdateTwoWay_104_Text();
                                }
                            } );
                }
                public void RegisterTwoWayListener_106(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty,
                            (sender, prop) =>
                            {
                                SettingsPage.SettingsPage_obj102_Bindings bindingObject = TryGetBindingObject();
                                if (bindingObject != null)
                                {
                                    bindingObject.UpdateTwoWay_106_Value();
                                }
                            } );
                }
                public void RegisterTwoWayListener_108(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty,
                            (sender, prop) =>
                            {
                                SettingsPage.SettingsPage_obj102_Bindings bindingObject = TryGetBindingObject();
                                if (bindingObject != null)
                                {
                                    bindingObject.UpdateTwoWay_108_Value();
                                }
                            } );
                }
                public void RegisterTwoWayListener_110(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty,
                            (sender, prop) =>
                            {
                                SettingsPage.SettingsPage_obj102_Bindings bindingObject = TryGetBindingObject();
                                if (bindingObject != null)
                                {
                                    bindingObject.UpdateTwoWay_110_Value();
                                }
                            } );
                }
                public void RegisterTwoWayListener_112(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty,
                            (sender, prop) =>
                            {
                                SettingsPage.SettingsPage_obj102_Bindings bindingObject = TryGetBindingObject();
                                if (bindingObject != null)
                                {
                                    bindingObject.UpdateTwoWay_112_Value();
                                }
                            } );
                }
                public void RegisterTwoWayListener_114(global::Microsoft.UI.Xaml.Controls.NumberBox sourceObject)
                {
                    sourceObject.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.NumberBox.ValueProperty,
                            (sender, prop) =>
                            {
                                SettingsPage.SettingsPage_obj102_Bindings bindingObject = TryGetBindingObject();
                                if (bindingObject != null)
                                {
                                    bindingObject.UpdateTwoWay_114_Value();
                                }
                            } );
                }
            }
        };
    }
}


#pragma warning restore 1591
