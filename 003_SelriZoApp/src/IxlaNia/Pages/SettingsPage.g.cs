#pragma warning disable 1591

namespace IxlaNia.Pages
{
    /// <summary>
    /// SettingsPage
    /// </summary>
    public sealed partial class SettingsPage : 
        global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {

        /// <summary>
        /// SettingsPage_obj26_Bindings
        /// </summary>
        private partial class SettingsPage_obj26_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, ISettingsPage_Bindings
        {
            private const int DATA_CHANGED = (1 << 30);

            /// <summary>
            /// Connect(int connectionId, object target)
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 26:
                        this.obj26 = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target));
                        break;
                    case 27:
                        this.obj27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_27(this.obj27);
                        break;
                    case 28:
                        break;
                    case 29:
                        this.obj29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_29(this.obj29);
                        break;
                    case 30:
                        break;
                    case 31:
                        this.obj31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_31(this.obj31);
                        break;
                    case 32:
                        break;
                    case 33:
                        this.obj33 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_33(this.obj33);
                        break;
                    case 34:
                        break;
                    case 35:
                        this.obj35 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_35(this.obj35);
                        break;
                    default:
                        // No-op
                        break;
                }
            }

            /// <summary>
            /// GetBindingConnector(int connectionId, object target)
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                // No elements with bindings.
                return null;
            }

            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    this.Update();
                }
            }

            /// <summary>
            /// ISettingsPage_Bindings
            /// </summary>
            public bool ProcessBinding(uint phase)
            {
                return false;
            }

            /// <summary>
            /// ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            /// </summary>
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

            /// <summary>
            /// ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            /// </summary>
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
                        var element = obj26.Target as global::Microsoft.UI.Xaml.Controls.Grid;
                        if (element != null)
                        {
                            element.DataContextChanged -= DataContextChangedHandler;
                        }
                    }
                    this.initialized = true;
                }

                Update_(global::WinRT.CastExtensions.As<global::SelriZo.App.Models.SymbolMapRow>(item), (1 << (int)phase));
            }

            /// <summary>
            /// Recycle()
            /// </summary>
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }

            /// <summary>
            /// Initialize()
            /// </summary>
            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }
            
            /// <summary>
            /// Update()
            /// </summary>
            public void Update()
            {
                this.Update_(this.dataRoot, NOT_PHASED);
                this.initialized = true;
            }

            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                this.initialized = false;
            }

            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            /// <summary>
            /// SetDataRoot(object newDataRoot)
            /// </summary>
            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::SelriZo.App.Models.SymbolMapRow>(newDataRoot);
                    return true;
                }
                return false;
            }

            // Update_ methods for each path node used in binding steps.
            private void Update_(global::SelriZo.App.Models.SymbolMapRow obj, int phase)
            {
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_FromPlatform(obj.FromPlatform, phase);
                        this.Update_FromConnection(obj.FromConnection, phase);
                        this.Update_From(obj.From, phase);
                        this.Update_ToPlatform(obj.ToPlatform, phase);
                        this.Update_To(obj.To, phase);
                    }
                }
            }
            private void Update_FromPlatform(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj27, obj, null);
                }
            }
            private void Update_FromConnection(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj29, obj, null);
                }
            }
            private void Update_From(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj31, obj, null);
                }
            }
            private void Update_ToPlatform(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj33, obj, null);
                }
            }
            private void Update_To(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj35, obj, null);
                }
            }

            private void UpdateTwoWay_27_Text() 
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.FromPlatform = obj27.Text;
                }
            }
            private void UpdateTwoWay_29_Text() 
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.FromConnection = obj29.Text;
                }
            }
            private void UpdateTwoWay_31_Text() 
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.From = obj31.Text;
                }
            }
            private void UpdateTwoWay_33_Text() 
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.ToPlatform = obj33.Text;
                }
            }
            private void UpdateTwoWay_35_Text() 
            {
                if (this.initialized && this.dataRoot != null)
                {
                    this.dataRoot.To = obj35.Text;
                }
            }

            /// <summary>
            /// SettingsPage_obj26_BindingsTracking
            /// -- Event tracking information and methods
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            class SettingsPage_obj26_BindingsTracking
            {
                private global::System.WeakReference<SettingsPage_obj26_Bindings> weakRefToBindingObj; 

                public SettingsPage_obj26_BindingsTracking(SettingsPage_obj26_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<SettingsPage_obj26_Bindings>(obj);
                }

                public SettingsPage_obj26_Bindings TryGetBindingObject()
                {
                    SettingsPage_obj26_Bindings bindingObj = null;
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObj);
                        if (bindingObj == null)
                        {
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }
                    return bindingObj;
                }

                public void ReleaseAllListeners()
                {
                }

                public void RegisterTwoWayListener_27(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (s, e) => {
                        SettingsPage_obj26_Bindings bindings = TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_27_Text();
                        }
                    };
                }
                public void RegisterTwoWayListener_29(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (s, e) => {
                        SettingsPage_obj26_Bindings bindings = TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_29_Text();
                        }
                    };
                }
                public void RegisterTwoWayListener_31(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (s, e) => {
                        SettingsPage_obj26_Bindings bindings = TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_31_Text();
                        }
                    };
                }
                public void RegisterTwoWayListener_33(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (s, e) => {
                        SettingsPage_obj26_Bindings bindings = TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_33_Text();
                        }
                    };
                }
                public void RegisterTwoWayListener_35(global::Microsoft.UI.Xaml.Controls.TextBox sourceObject)
                {
                    sourceObject.LostFocus += (s, e) => {
                        SettingsPage_obj26_Bindings bindings = TryGetBindingObject();
                        if (bindings != null)
                        {
                            bindings.UpdateTwoWay_35_Text();
                        }
                    };
                }
            }
        };

        /// <summary>
        /// SettingsPage_obj41_Bindings
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::WinRT.WinRTExposedType(typeof(global::WinRT.IxlaNiaVtableClasses.IxlaNia_Pages_HomePage_HomePage_obj5_BindingsWinRTTypeDetails))]
        [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private partial class SettingsPage_obj41_Bindings : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, ISettingsPage_Bindings
        {
            private global::SelriZo.App.Models.QuantowerFollowerConfigRow dataRoot;

            private bool initialized = false;

            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);

            private bool removedDataContextHandler = false;

            private global::System.WeakReference obj41;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj42;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj43;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj45;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj47;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj49;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj51;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj53;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj58;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj60;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj62;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj64;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj66;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj68;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj70;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj72;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj73;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj75;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj77;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj78;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj79;
            private global::Microsoft.UI.Xaml.Controls.ToggleSwitch obj81;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj83;
            private global::Microsoft.UI.Xaml.Controls.ComboBox obj85;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj87;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj89;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj91;
            private global::Microsoft.UI.Xaml.Controls.NumberBox obj93;

            private SettingsPage_obj41_BindingsTracking bindingsTracking;

            public SettingsPage_obj41_Bindings()
            {
                bindingsTracking = new SettingsPage_obj41_BindingsTracking(this);
            }

            /// <summary>
            /// Connect(int connectionId, object target)
            /// </summary>
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 41:
                        this.obj41 = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Expander>(target));
                        break;
                    case 42:
                        this.obj42 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_42(this.obj42);
                        break;
                    case 43:
                        this.obj43 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        bindingsTracking.RegisterTwoWayListener_43(this.obj43);
                        break;
                    case 44:
                        break;
                    case 45:
                        this.obj45 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_45(this.obj45);
                        break;
                    case 46:
                        break;
                    case 47:
                        this.obj47 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_47(this.obj47);
                        break;
                    case 48:
                        break;
                    case 49:
                        this.obj49 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_49(this.obj49);
                        break;
                    case 50:
                        break;
                    case 51:
                        this.obj51 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_51(this.obj51);
                        break;
                    case 52:
                        break;
                    case 53:
                        this.obj53 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_53(this.obj53);
                        break;
                    case 54:
                        break;
                    case 55:
                        break;
                    case 56:
                        break;
                    case 57:
                        break;
                    case 58:
                        this.obj58 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_58(this.obj58);
                        break;
                    case 59:
                        break;
                    case 60:
                        this.obj60 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_60(this.obj60);
                        break;
                    case 61:
                        break;
                    case 62:
                        this.obj62 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_62(this.obj62);
                        break;
                    case 63:
                        break;
                    case 64:
                        this.obj64 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_64(this.obj64);
                        break;
                    case 65:
                        break;
                    case 66:
                        this.obj66 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_66(this.obj66);
                        break;
                    case 67:
                        break;
                    case 68:
                        this.obj68 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        bindingsTracking.RegisterTwoWayListener_68(this.obj68);
                        break;
                    case 69:
                        break;
                    case 70:
                        this.obj70 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_70(this.obj70);
                        break;
                    case 71:
                        break;
                    case 72:
                        this.obj72 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_72(this.obj72);
                        break;
                    case 73:
                        this.obj73 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_73(this.obj73);
                        break;
                    case 74:
                        break;
                    case 75:
                        this.obj75 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_75(this.obj75);
                        break;
                    case 76:
                        break;
                    case 77:
                        this.obj77 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_77(this.obj77);
                        break;
                    case 78:
                        this.obj78 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        bindingsTracking.RegisterTwoWayListener_78(this.obj78);
                        break;
                    case 79:
                        this.obj79 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_79(this.obj79);
                        break;
                    case 80:
                        break;
                    case 81:
                        this.obj81 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ToggleSwitch>(target);
                        bindingsTracking.RegisterTwoWayListener_81(this.obj81);
                        break;
                    case 82:
                        break;
                    case 83:
                        this.obj83 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        bindingsTracking.RegisterTwoWayListener_83(this.obj83);
                        break;
                    case 84:
                        break;
                    case 85:
                        this.obj85 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ComboBox>(target);
                        bindingsTracking.RegisterTwoWayListener_85(this.obj85);
                        break;
                    case 86:
                        break;
                    case 87:
                        this.obj87 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_87(this.obj87);
                        break;
                    case 88:
                        break;
                    case 89:
                        this.obj89 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_89(this.obj89);
                        break;
                    case 90:
                        break;
                    case 91:
                        this.obj91 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_91(this.obj91);
                        break;
                    case 92:
                        break;
                    case 93:
                        this.obj93 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.NumberBox>(target);
                        bindingsTracking.RegisterTwoWayListener_93(this.obj93);
                        break;
                    default:
                        // No-op
                        break;
                }
            }

            /// <summary>
            /// GetBindingConnector(int connectionId, object target)
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                // No elements with bindings.
                return null;
            }

            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetDataRoot(args.NewValue))
                {
                    this.Update();
                }
            }

            /// <summary>
            /// ISettingsPage_Bindings
            /// </summary>
            public bool ProcessBinding(uint phase)
            {
                return false;
            }

            /// <summary>
            /// ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            /// </summary>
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

            /// <summary>
            /// ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            /// </summary>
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
                        var element = obj41.Target as global::Microsoft.UI.Xaml.Controls.Expander;
                        if (element != null)
                        {
                            element.DataContextChanged -= DataContextChangedHandler;
                        }
                    }
                    this.initialized = true;
                }

                Update_(global::WinRT.CastExtensions.As<global::SelriZo.App.Models.QuantowerFollowerConfigRow>(item), (1 << (int)phase));
            }

            /// <summary>
            /// Recycle()
            /// </summary>
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }

            /// <summary>
            /// Initialize()
            /// </summary>
            public void Initialize()
            {
                if (!this.initialized)
                {
                    Update();
                }
            }
            
            /// <summary>
            /// Update()
            /// </summary>
            public void Update()
            {
                this.Update_(this.dataRoot, NOT_PHASED);
                this.initialized = true;
            }

            public void StopTracking()
            {
                bindingsTracking.ReleaseAllListeners();
                this.initialized = false;
            }

            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }

            /// <summary>
            /// SetDataRoot(object newDataRoot)
            /// </summary>
            public bool SetDataRoot(object newDataRoot)
            {
                bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::SelriZo.App.Models.QuantowerFollowerConfigRow>(newDataRoot);
                    return true;
                }
                return false;
            }

            // Update_ methods for each path node used in binding steps.
            private void Update_(global::SelriZo.App.Models.QuantowerFollowerConfigRow obj, int phase)
            {
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_Enabled(obj.Enabled, phase);
                        this.Update_AccountID(obj.AccountID, phase);
                        this.Update_Multiplier(obj.Multiplier, phase);
                        this.Update_DailyMaxLoss(obj.DailyMaxLoss, phase);
                        this.Update_DailyProfitTarget(obj.DailyProfitTarget, phase);
                        this.Update_TrailingDrawdownLimit(obj.TrailingDrawdownLimit, phase);
                        this.Update_ContractLimit(obj.ContractLimit, phase);
                        this.Update_EmergencySlTicks(obj.EmergencySlTicks, phase);
                        this.Update_EmergencyRiskValue(obj.EmergencyRiskValue, phase);
                        this.Update_EmergencySlEnabled(obj.EmergencySlEnabled, phase);
                        this.Update_NewsFilterFlattenBefore(obj.NewsFilterFlattenBefore, phase);
                        this.Update_NewsFilterBufferMin(obj.NewsFilterBufferMin, phase);
                        this.Update_NewsFilterImpact(obj.NewsFilterImpact, phase);
                        this.Update_NewsFilterEnabled(obj.NewsFilterEnabled, phase);
                        this.Update_DailyLossResetTime(obj.DailyLossResetTime, phase);
                        this.Update_FridayAutoFlattenTime(obj.FridayAutoFlattenTime, phase);
                        this.Update_FridayAutoFlatten(obj.FridayAutoFlatten, phase);
                        this.Update_TimeLockStart(obj.TimeLockStart, phase);
                        this.Update_TimeLockEnd(obj.TimeLockEnd, phase);
                        this.Update_TimeLockEnabled(obj.TimeLockEnabled, phase);
                        this.Update_RequireManualApprovalForMismatches(obj.RequireManualApprovalForMismatches, phase);
                        this.Update_HardLimitAction(obj.HardLimitAction, phase);
                        this.Update_NearLimitAction(obj.NearLimitAction, phase);
                        this.Update_MaxDailyTrades(obj.MaxDailyTrades, phase);
                        this.Update_MaxOpenPositions(obj.MaxOpenPositions, phase);
                        this.Update_RiskWarningBuffer(obj.RiskWarningBuffer, phase);
                        this.Update_AccountBalanceFloor(obj.AccountBalanceFloor, phase);
                    }
                }
            }
            private void Update_Enabled(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj42, obj);
                }
            }
            private void Update_AccountID(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ComboBox_Text(obj43, obj, null);
                }
            }
            private void Update_Multiplier(double obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj45, obj);
                }
            }
            private void Update_DailyMaxLoss(double obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj47, obj);
                }
            }
            private void Update_DailyProfitTarget(double obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj49, obj);
                }
            }
            private void Update_TrailingDrawdownLimit(double obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj51, obj);
                }
            }
            private void Update_ContractLimit(double obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj53, obj);
                }
            }
            private void Update_EmergencySlTicks(int obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj58, obj);
                }
            }
            private void Update_EmergencyRiskValue(double obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj60, obj);
                }
            }
            private void Update_EmergencySlEnabled(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj62, obj);
                }
            }
            private void Update_NewsFilterFlattenBefore(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj64, obj);
                }
            }
            private void Update_NewsFilterBufferMin(int obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_NumberBox_Value(obj66, obj);
                }
            }
            private void Update_NewsFilterImpact(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Primitives_Selector_SelectedValue(obj68, obj, null);
                }
            }
            private void Update_NewsFilterEnabled(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj70, obj);
                }
            }
            private void Update_DailyLossResetTime(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj72, obj, null);
                }
            }
            private void Update_FridayAutoFlattenTime(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj73, obj, null);
                }
            }
            private void Update_FridayAutoFlatten(bool obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ToggleSwitch_IsOn(obj75, obj);
                }
            }
            private void Update_TimeLockStart(string obj, int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::IxlaNia.Pages.SettingsPage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBox_Text(obj77, obj, null);
                }
            }
        };
    }
}

#pragma warning restore 1591
