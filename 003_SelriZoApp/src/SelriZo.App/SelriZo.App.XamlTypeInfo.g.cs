namespace IxlaNia.IxlaNia_XamlTypeInfo
{
    using global::System;

    internal partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            global::System.Type type = _typeTable[typeIndex];
            switch (typeIndex)
            {
            case 0:  // Microsoft.UI.Xaml.Controls.XamlControlsResources
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.ResourceDictionary"));
                    userType.Activator = Activate_0_XamlControlsResources;
                    userType.StaticInitializer = StaticInitializer_0_XamlControlsResources;
                    userType.DictionaryAdd = MapAdd_0_XamlControlsResources;
                    userType.AddMemberName("UseCompactResources");
                    xamlType = userType;
                    }
                    break;
            case 1:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 2:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                    break;
            case 3:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 4:  // Microsoft.UI.Composition.SystemBackdrops.MicaBackdrop
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Media.SystemBackdrop"));
                    userType.Activator = Activate_4_MicaBackdrop;
                    userType.StaticInitializer = StaticInitializer_4_MicaBackdrop;
                    userType.AddMemberName("Kind");
                    xamlType = userType;
                    }
                    break;
            case 5:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 6:  // Microsoft.UI.Composition.SystemBackdrops.MicaKind
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_6_MicaKind;
                    userType.AddEnumValue("Base", Microsoft.UI.Composition.SystemBackdrops.MicaKind.Base);
                    userType.AddEnumValue("BaseAlt", Microsoft.UI.Composition.SystemBackdrops.MicaKind.BaseAlt);
                    xamlType = userType;
                    }
                    break;
            case 7:  // System.Enum
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_7_Enum;
                break;
            case 8:  // System.ValueType
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_8_ValueType;
                break;
            case 9:  // Microsoft.UI.Xaml.Controls.NavigationView
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_9_NavigationView;
                    userType.StaticInitializer = StaticInitializer_9_NavigationView;
                    userType.AddMemberName("IsBackButtonVisible");
                    userType.AddMemberName("IsPaneToggleButtonVisible");
                    userType.AddMemberName("IsSettingsVisible");
                    userType.AddMemberName("PaneDisplayMode");
                    userType.AddMemberName("IsPaneOpen");
                    userType.AddMemberName("CompactPaneLength");
                    userType.AddMemberName("OpenPaneLength");
                    userType.AddMemberName("CompactModeThresholdWidth");
                    userType.AddMemberName("ExpandedModeThresholdWidth");
                    userType.AddMemberName("MenuItems");
                    userType.AddMemberName("AlwaysShowHeader");
                    userType.AddMemberName("AutoSuggestBox");
                    userType.AddMemberName("ContentOverlay");
                    userType.AddMemberName("DisplayMode");
                    userType.AddMemberName("FooterMenuItems");
                    userType.AddMemberName("FooterMenuItemsSource");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("IsBackEnabled");
                    userType.AddMemberName("IsPaneVisible");
                    userType.AddMemberName("IsTitleBarAutoPaddingEnabled");
                    userType.AddMemberName("MenuItemContainerStyle");
                    userType.AddMemberName("MenuItemContainerStyleSelector");
                    userType.AddMemberName("MenuItemTemplate");
                    userType.AddMemberName("MenuItemTemplateSelector");
                    userType.AddMemberName("MenuItemsSource");
                    userType.AddMemberName("OverflowLabelMode");
                    userType.AddMemberName("PaneCustomContent");
                    userType.AddMemberName("PaneFooter");
                    userType.AddMemberName("PaneHeader");
                    userType.AddMemberName("PaneTitle");
                    userType.AddMemberName("PaneToggleButtonStyle");
                    userType.AddMemberName("SelectedItem");
                    userType.AddMemberName("SelectionFollowsFocus");
                    userType.AddMemberName("SettingsItem");
                    userType.AddMemberName("ShoulderNavigationEnabled");
                    userType.AddMemberName("TemplateSettings");
                    xamlType = userType;
                    }
                    break;
            case 10:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 11:  // Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_11_NavigationViewBackButtonVisible;
                    userType.AddEnumValue("Collapsed", Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Collapsed);
                    userType.AddEnumValue("Visible", Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Visible);
                    userType.AddEnumValue("Auto", Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Auto);
                    xamlType = userType;
                    }
                    break;
            case 12:  // Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_12_NavigationViewPaneDisplayMode;
                    userType.AddEnumValue("Auto", Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Auto);
                    userType.AddEnumValue("Left", Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Left);
                    userType.AddEnumValue("Top", Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Top);
                    userType.AddEnumValue("LeftCompact", Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.LeftCompact);
                    userType.AddEnumValue("LeftMinimal", Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.LeftMinimal);
                    xamlType = userType;
                    }
                    break;
            case 13:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 14:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_14_IList;
                    userType.CollectionAdd = VectorAdd_14_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 15:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 16:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 17:  // Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_17_NavigationViewDisplayMode;
                    userType.AddEnumValue("Minimal", Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Minimal);
                    userType.AddEnumValue("Compact", Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Compact);
                    userType.AddEnumValue("Expanded", Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Expanded);
                    xamlType = userType;
                    }
                    break;
            case 18:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 19:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 20:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 21:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 22:  // Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_22_NavigationViewOverflowLabelMode;
                    userType.AddEnumValue("MoreLabel", Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode.MoreLabel);
                    userType.AddEnumValue("NoLabel", Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode.NoLabel);
                    xamlType = userType;
                    }
                    break;
            case 23:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 24:  // Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_24_NavigationViewSelectionFollowsFocus;
                    userType.AddEnumValue("Disabled", Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus.Disabled);
                    userType.AddEnumValue("Enabled", Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus.Enabled);
                    xamlType = userType;
                    }
                    break;
            case 25:  // Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_25_NavigationViewShoulderNavigationEnabled;
                    userType.AddEnumValue("WhenSelectionFollowsFocus", Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.WhenSelectionFollowsFocus);
                    userType.AddEnumValue("Always", Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.Always);
                    userType.AddEnumValue("Never", Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.Never);
                    xamlType = userType;
                    }
                    break;
            case 26:  // Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_26_NavigationViewTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 27:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 28:  // Microsoft.UI.Xaml.Controls.NavigationViewItem
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase"));
                    userType.Activator = Activate_28_NavigationViewItem;
                    userType.StaticInitializer = StaticInitializer_28_NavigationViewItem;
                    userType.AddMemberName("Icon");
                    userType.AddMemberName("CompactPaneLength");
                    userType.AddMemberName("HasUnrealizedChildren");
                    userType.AddMemberName("InfoBadge");
                    userType.AddMemberName("IsChildSelected");
                    userType.AddMemberName("IsExpanded");
                    userType.AddMemberName("MenuItems");
                    userType.AddMemberName("MenuItemsSource");
                    userType.AddMemberName("SelectsOnInvoked");
                    xamlType = userType;
                    }
                    break;
            case 29:  // Microsoft.UI.Xaml.Controls.NavigationViewItemBase
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    userType.StaticInitializer = StaticInitializer_29_NavigationViewItemBase;
                    userType.AddMemberName("IsSelected");
                    xamlType = userType;
                    }
                    break;
            case 30:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 31:  // Microsoft.UI.Xaml.Controls.InfoBadge
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.StaticInitializer = StaticInitializer_31_InfoBadge;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 32:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 33:  // IxlaNia.MainWindow
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.Activator = Activate_33_MainWindow;
                    userType.StaticInitializer = StaticInitializer_33_MainWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 34:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 35:  // IxlaNia.Views.AboutPage
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_35_AboutPage;
                    userType.StaticInitializer = StaticInitializer_35_AboutPage;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 36:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 37:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 38:  // IxlaNia.ViewModels.LogsViewModel
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_38_LogsViewModel;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 39:  // CommunityToolkit.Mvvm.ComponentModel.ObservableObject
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_39_ObservableObject;
                break;
            case 40:  // Microsoft.UI.Xaml.Controls.InfoBar
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_40_InfoBar;
                    userType.StaticInitializer = StaticInitializer_40_InfoBar;
                    userType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.InfoBar.Content");
                    userType.AddMemberName("Content");
                    userType.AddMemberName("Severity");
                    userType.AddMemberName("IsOpen");
                    userType.AddMemberName("IsClosable");
                    userType.AddMemberName("Title");
                    userType.AddMemberName("Message");
                    userType.AddMemberName("ActionButton");
                    userType.AddMemberName("CloseButtonCommand");
                    userType.AddMemberName("CloseButtonCommandParameter");
                    userType.AddMemberName("CloseButtonStyle");
                    userType.AddMemberName("ContentTemplate");
                    userType.AddMemberName("IconSource");
                    userType.AddMemberName("IsIconVisible");
                    userType.AddMemberName("TemplateSettings");
                    xamlType = userType;
                    }
                    break;
            case 41:  // Microsoft.UI.Xaml.Controls.InfoBarSeverity
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_41_InfoBarSeverity;
                    userType.AddEnumValue("Informational", Microsoft.UI.Xaml.Controls.InfoBarSeverity.Informational);
                    userType.AddEnumValue("Success", Microsoft.UI.Xaml.Controls.InfoBarSeverity.Success);
                    userType.AddEnumValue("Warning", Microsoft.UI.Xaml.Controls.InfoBarSeverity.Warning);
                    userType.AddEnumValue("Error", Microsoft.UI.Xaml.Controls.InfoBarSeverity.Error);
                    xamlType = userType;
                    }
                    break;
            case 42:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 43:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_43_ICommand;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 44:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 45:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_45_InfoBarTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 46:  // IxlaNia.Views.HelpPage
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_46_HelpPage;
                    userType.StaticInitializer = StaticInitializer_46_HelpPage;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 47:  // IxlaNia.Converters.PnlToBrushConverter
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_47_PnlToBrushConverter;
                    userType.StaticInitializer = StaticInitializer_47_PnlToBrushConverter;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 48:  // IxlaNia.Converters.BoolToOpacityConverter
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_48_BoolToOpacityConverter;
                    userType.StaticInitializer = StaticInitializer_48_BoolToOpacityConverter;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 49:  // IxlaNia.Converters.PlatformToBrushConverter
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_49_PlatformToBrushConverter;
                    userType.StaticInitializer = StaticInitializer_49_PlatformToBrushConverter;
                    userType.AddMemberName("IsBackground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 50:  // IxlaNia.Converters.DelayToBrushConverter
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_50_DelayToBrushConverter;
                    userType.StaticInitializer = StaticInitializer_50_DelayToBrushConverter;
                    userType.AddMemberName("IsBackground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 51:  // IxlaNia.Converters.StateToBrushConverter
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_51_StateToBrushConverter;
                    userType.StaticInitializer = StaticInitializer_51_StateToBrushConverter;
                    userType.AddMemberName("IsBackground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 52:  // IxlaNia.Views.HistoryPage
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_52_HistoryPage;
                    userType.StaticInitializer = StaticInitializer_52_HistoryPage;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 53:  // IxlaNia.ViewModels.HistoryViewModel
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_53_HistoryViewModel;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 54:  // IxlaNia.Views.HomePage
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_54_HomePage;
                    userType.StaticInitializer = StaticInitializer_54_HomePage;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 55:  // IxlaNia.ViewModels.DashboardViewModel
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_55_DashboardViewModel;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 56:  // CommunityToolkit.WinUI.UI.Controls.DataGrid
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_56_DataGrid;
                    userType.StaticInitializer = StaticInitializer_56_DataGrid;
                    userType.AddMemberName("AutoGenerateColumns");
                    userType.AddMemberName("ItemsSource");
                    userType.AddMemberName("GridLinesVisibility");
                    userType.AddMemberName("HeadersVisibility");
                    userType.AddMemberName("RowHeight");
                    userType.AddMemberName("ColumnHeaderHeight");
                    userType.AddMemberName("IsReadOnly");
                    userType.AddMemberName("SelectionMode");
                    userType.AddMemberName("HorizontalScrollBarVisibility");
                    userType.AddMemberName("VerticalScrollBarVisibility");
                    userType.AddMemberName("CanUserSortColumns");
                    userType.AddMemberName("Columns");
                    userType.AddMemberName("AlternatingRowBackground");
                    userType.AddMemberName("AlternatingRowForeground");
                    userType.AddMemberName("AreRowDetailsFrozen");
                    userType.AddMemberName("AreRowGroupHeadersFrozen");
                    userType.AddMemberName("CanUserReorderColumns");
                    userType.AddMemberName("CanUserResizeColumns");
                    userType.AddMemberName("CellStyle");
                    userType.AddMemberName("ClipboardCopyMode");
                    userType.AddMemberName("ColumnHeaderStyle");
                    userType.AddMemberName("ColumnWidth");
                    userType.AddMemberName("DataFetchSize");
                    userType.AddMemberName("DragIndicatorStyle");
                    userType.AddMemberName("DropLocationIndicatorStyle");
                    userType.AddMemberName("FrozenColumnCount");
                    userType.AddMemberName("HorizontalGridLinesBrush");
                    userType.AddMemberName("IsValid");
                    userType.AddMemberName("IncrementalLoadingThreshold");
                    userType.AddMemberName("IncrementalLoadingTrigger");
                    userType.AddMemberName("MaxColumnWidth");
                    userType.AddMemberName("MinColumnWidth");
                    userType.AddMemberName("RowBackground");
                    userType.AddMemberName("RowDetailsTemplate");
                    userType.AddMemberName("RowDetailsVisibilityMode");
                    userType.AddMemberName("RowForeground");
                    userType.AddMemberName("RowHeaderWidth");
                    userType.AddMemberName("RowHeaderStyle");
                    userType.AddMemberName("RowStyle");
                    userType.AddMemberName("SelectedIndex");
                    userType.AddMemberName("SelectedItem");
                    userType.AddMemberName("VerticalGridLinesBrush");
                    userType.AddMemberName("CurrentColumn");
                    userType.AddMemberName("RowGroupHeaderPropertyNameAlternative");
                    userType.AddMemberName("RowGroupHeaderStyles");
                    userType.AddMemberName("SelectedItems");
                    xamlType = userType;
                    }
                    break;
            case 57:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_57_IEnumerable;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 58:  // CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_58_DataGridGridLinesVisibility;
                    userType.AddEnumValue("None", CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility.None);
                    userType.AddEnumValue("Horizontal", CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility.Horizontal);
                    userType.AddEnumValue("Vertical", CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility.Vertical);
                    userType.AddEnumValue("All", CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility.All);
                    xamlType = userType;
                    }
                    break;
            case 59:  // CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_59_DataGridHeadersVisibility;
                    userType.AddEnumValue("None", CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility.None);
                    userType.AddEnumValue("Column", CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility.Column);
                    userType.AddEnumValue("Row", CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility.Row);
                    userType.AddEnumValue("All", CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility.All);
                    xamlType = userType;
                    }
                    break;
            case 60:  // CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_60_DataGridSelectionMode;
                    userType.AddEnumValue("Extended", CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode.Extended);
                    userType.AddEnumValue("Single", CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode.Single);
                    xamlType = userType;
                    }
                    break;
            case 61:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 62:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>"));
                    userType.StaticInitializer = StaticInitializer_62_ObservableCollection;
                    userType.CollectionAdd = VectorAdd_62_ObservableCollection;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 63:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).Activator = Activate_63_Collection;
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_63_Collection;
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).CollectionAdd = VectorAdd_63_Collection;
                break;
            case 64:  // CommunityToolkit.WinUI.UI.Controls.DataGridColumn
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_64_DataGridColumn;
                    userType.AddMemberName("ActualWidth");
                    userType.AddMemberName("CanUserReorder");
                    userType.AddMemberName("CanUserResize");
                    userType.AddMemberName("CanUserSort");
                    userType.AddMemberName("CellStyle");
                    userType.AddMemberName("ClipboardContentBinding");
                    userType.AddMemberName("DisplayIndex");
                    userType.AddMemberName("DragIndicatorStyle");
                    userType.AddMemberName("HeaderStyle");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("IsAutoGenerated");
                    userType.AddMemberName("IsFrozen");
                    userType.AddMemberName("IsReadOnly");
                    userType.AddMemberName("MaxWidth");
                    userType.AddMemberName("MinWidth");
                    userType.AddMemberName("SortDirection");
                    userType.AddMemberName("Tag");
                    userType.AddMemberName("Visibility");
                    userType.AddMemberName("Width");
                    xamlType = userType;
                    }
                    break;
            case 65:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 66:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 67:  // System.Nullable`1<CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection>
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetBoxedType(GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection"));
                    userType.BoxInstance = userType.BoxType<CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection>;
                    userType.StaticInitializer = StaticInitializer_67_Nullable;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 68:  // CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_68_DataGridSortDirection;
                    userType.AddEnumValue("Ascending", CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection.Ascending);
                    userType.AddEnumValue("Descending", CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection.Descending);
                    xamlType = userType;
                    }
                    break;
            case 69:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 70:  // CommunityToolkit.WinUI.UI.Controls.DataGridLength
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_70_DataGridLength;
                    userType.CreateFromStringMethod = (string x) => { return CommunityToolkit.WinUI.UI.Controls.DataGridLength.ConvertFromString(x); }; 
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 71:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 72:  // CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_72_DataGridClipboardCopyMode;
                    userType.AddEnumValue("None", CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode.None);
                    userType.AddEnumValue("ExcludeHeader", CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode.ExcludeHeader);
                    userType.AddEnumValue("IncludeHeader", CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode.IncludeHeader);
                    xamlType = userType;
                    }
                    break;
            case 73:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 74:  // CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_74_DataGridRowDetailsVisibilityMode;
                    userType.AddEnumValue("VisibleWhenSelected", CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode.VisibleWhenSelected);
                    userType.AddEnumValue("Visible", CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode.Visible);
                    userType.AddEnumValue("Collapsed", CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode.Collapsed);
                    xamlType = userType;
                    }
                    break;
            case 75:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<Microsoft.UI.Xaml.Style>"));
                    userType.StaticInitializer = StaticInitializer_75_ObservableCollection;
                    userType.CollectionAdd = VectorAdd_75_ObservableCollection;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 76:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).Activator = Activate_76_Collection;
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_76_Collection;
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).CollectionAdd = VectorAdd_76_Collection;
                break;
            case 77:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_77_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 78:  // CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn"));
                    userType.Activator = Activate_78_DataGridTextColumn;
                    userType.StaticInitializer = StaticInitializer_78_DataGridTextColumn;
                    userType.AddMemberName("FontFamily");
                    userType.AddMemberName("FontSize");
                    userType.AddMemberName("FontStyle");
                    userType.AddMemberName("FontWeight");
                    userType.AddMemberName("Foreground");
                    xamlType = userType;
                    }
                    break;
            case 79:  // CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                    userType.StaticInitializer = StaticInitializer_79_DataGridBoundColumn;
                    userType.AddMemberName("Binding");
                    userType.AddMemberName("ClipboardContentBinding");
                    userType.AddMemberName("EditingElementStyle");
                    userType.AddMemberName("ElementStyle");
                    xamlType = userType;
                    }
                    break;
            case 80:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 81:  // Windows.UI.Text.FontStyle
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_81_FontStyle;
                    userType.AddEnumValue("Normal", Windows.UI.Text.FontStyle.Normal);
                    userType.AddEnumValue("Oblique", Windows.UI.Text.FontStyle.Oblique);
                    userType.AddEnumValue("Italic", Windows.UI.Text.FontStyle.Italic);
                    xamlType = userType;
                    }
                    break;
            case 82:  // Windows.UI.Text.FontWeight
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_82_FontWeight;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 83:  // LiveChartsCore.SkiaSharpView.WinUI.PieChart
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenPieChart"));
                    userType.Activator = Activate_83_PieChart;
                    userType.StaticInitializer = StaticInitializer_83_PieChart;
                    xamlType = userType;
                    }
                    break;
            case 84:  // LiveChartsGeneratedCode.SourceGenPieChart
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                    userType.Activator = Activate_84_SourceGenPieChart;
                    userType.StaticInitializer = StaticInitializer_84_SourceGenPieChart;
                    userType.AddMemberName("IsClockwise");
                    userType.AddMemberName("InitialRotation");
                    userType.AddMemberName("MaxAngle");
                    userType.AddMemberName("MaxValue");
                    userType.AddMemberName("MinValue");
                    xamlType = userType;
                    }
                    break;
            case 85:  // LiveChartsGeneratedCode.SourceGenChart
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.StaticInitializer = StaticInitializer_85_SourceGenChart;
                    userType.AddMemberName("Series");
                    userType.AddMemberName("CoreCanvas");
                    userType.AddMemberName("CoreChart");
                    userType.AddMemberName("Tooltip");
                    userType.AddMemberName("Legend");
                    userType.AddMemberName("ChartTheme");
                    userType.AddMemberName("UpdaterThrottler");
                    userType.AddMemberName("AutoUpdateEnabled");
                    userType.AddMemberName("UpdateStartedCommand");
                    userType.AddMemberName("DataPointerDownCommand");
                    userType.AddMemberName("HoveredPointsChangedCommand");
                    userType.AddMemberName("ChartPointPointerDownCommand");
                    userType.AddMemberName("VisualElementsPointerDownCommand");
                    userType.AddMemberName("PointerPressedCommand");
                    userType.AddMemberName("PointerMoveCommand");
                    userType.AddMemberName("PointerReleasedCommand");
                    userType.AddMemberName("AnimationsSpeed");
                    userType.AddMemberName("EasingFunction");
                    userType.AddMemberName("DrawMargin");
                    userType.AddMemberName("LegendPosition");
                    userType.AddMemberName("TooltipPosition");
                    userType.AddMemberName("LegendTextPaint");
                    userType.AddMemberName("LegendBackgroundPaint");
                    userType.AddMemberName("LegendTextSize");
                    userType.AddMemberName("TooltipTextPaint");
                    userType.AddMemberName("TooltipBackgroundPaint");
                    userType.AddMemberName("TooltipTextSize");
                    userType.AddMemberName("SyncContext");
                    userType.AddMemberName("Title");
                    userType.AddMemberName("VisualElements");
                    userType.AddMemberName("SeriesSource");
                    userType.AddMemberName("SeriesTemplate");
                    xamlType = userType;
                    }
                    break;
            case 86:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_86_IEnumerable;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 87:  // LiveChartsCore.Kernel.CoreMotionCanvas
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_87_CoreMotionCanvas;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 88:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_88_Chart;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 89:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_89_IChartTooltip;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 90:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_90_IChartLegend;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 91:  // LiveChartsCore.Themes.Theme
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_91_Theme;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 92:  // System.TimeSpan
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.StaticInitializer = StaticInitializer_92_TimeSpan;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 93:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.MulticastDelegate"));
                    userType.StaticInitializer = StaticInitializer_93_Func;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 94:  // System.MulticastDelegate
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Delegate"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_94_MulticastDelegate;
                break;
            case 95:  // System.Delegate
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_95_Delegate;
                break;
            case 96:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_96_Margin;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 97:  // LiveChartsCore.Measure.LegendPosition
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_97_LegendPosition;
                    userType.AddEnumValue("Hidden", LiveChartsCore.Measure.LegendPosition.Hidden);
                    userType.AddEnumValue("Top", LiveChartsCore.Measure.LegendPosition.Top);
                    userType.AddEnumValue("Left", LiveChartsCore.Measure.LegendPosition.Left);
                    userType.AddEnumValue("Right", LiveChartsCore.Measure.LegendPosition.Right);
                    userType.AddEnumValue("Bottom", LiveChartsCore.Measure.LegendPosition.Bottom);
                    xamlType = userType;
                    }
                    break;
            case 98:  // LiveChartsCore.Measure.TooltipPosition
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_98_TooltipPosition;
                    userType.AddEnumValue("Hidden", LiveChartsCore.Measure.TooltipPosition.Hidden);
                    userType.AddEnumValue("Auto", LiveChartsCore.Measure.TooltipPosition.Auto);
                    userType.AddEnumValue("Top", LiveChartsCore.Measure.TooltipPosition.Top);
                    userType.AddEnumValue("Bottom", LiveChartsCore.Measure.TooltipPosition.Bottom);
                    userType.AddEnumValue("Left", LiveChartsCore.Measure.TooltipPosition.Left);
                    userType.AddEnumValue("Right", LiveChartsCore.Measure.TooltipPosition.Right);
                    userType.AddEnumValue("Center", LiveChartsCore.Measure.TooltipPosition.Center);
                    xamlType = userType;
                    }
                    break;
            case 99:  // LiveChartsCore.Drawing.Paint
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("LiveChartsCore.Drawing.Animatable"));
                    userType.StaticInitializer = StaticInitializer_99_Paint;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 100:  // LiveChartsCore.Drawing.Animatable
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    ((global::Microsoft.UI.Xaml.Markup.XamlUserType)xamlType).StaticInitializer = StaticInitializer_100_Animatable;
                break;
            case 101:  // LiveChartsCore.IChartElement
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_101_IChartElement;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 102:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_102_IEnumerable;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 103:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_103_IEnumerable;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 104:  // LiveChartsCore.SkiaSharpView.WinUI.CartesianChart
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                    userType.Activator = Activate_104_CartesianChart;
                    userType.StaticInitializer = StaticInitializer_104_CartesianChart;
                    xamlType = userType;
                    }
                    break;
            case 105:  // LiveChartsGeneratedCode.SourceGenCartesianChart
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                    userType.Activator = Activate_105_SourceGenCartesianChart;
                    userType.StaticInitializer = StaticInitializer_105_SourceGenCartesianChart;
                    userType.AddMemberName("XAxes");
                    userType.AddMemberName("YAxes");
                    userType.AddMemberName("TooltipFindingStrategy");
                    userType.AddMemberName("MatchAxesScreenDataRatio");
                    userType.AddMemberName("ZoomMode");
                    userType.AddMemberName("ZoomingSpeed");
                    userType.AddMemberName("FindingStrategy");
                    userType.AddMemberName("Sections");
                    userType.AddMemberName("DrawMarginFrame");
                    xamlType = userType;
                    }
                    break;
            case 106:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_106_IEnumerable;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 107:  // LiveChartsCore.Measure.TooltipFindingStrategy
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_107_TooltipFindingStrategy;
                    userType.AddEnumValue("Automatic", LiveChartsCore.Measure.TooltipFindingStrategy.Automatic);
                    userType.AddEnumValue("CompareAll", LiveChartsCore.Measure.TooltipFindingStrategy.CompareAll);
                    userType.AddEnumValue("CompareOnlyX", LiveChartsCore.Measure.TooltipFindingStrategy.CompareOnlyX);
                    userType.AddEnumValue("CompareOnlyY", LiveChartsCore.Measure.TooltipFindingStrategy.CompareOnlyY);
                    userType.AddEnumValue("CompareAllTakeClosest", LiveChartsCore.Measure.TooltipFindingStrategy.CompareAllTakeClosest);
                    userType.AddEnumValue("CompareOnlyXTakeClosest", LiveChartsCore.Measure.TooltipFindingStrategy.CompareOnlyXTakeClosest);
                    userType.AddEnumValue("CompareOnlyYTakeClosest", LiveChartsCore.Measure.TooltipFindingStrategy.CompareOnlyYTakeClosest);
                    userType.AddEnumValue("ExactMatch", LiveChartsCore.Measure.TooltipFindingStrategy.ExactMatch);
                    userType.AddEnumValue("ExactMatchTakeClosest", LiveChartsCore.Measure.TooltipFindingStrategy.ExactMatchTakeClosest);
                    xamlType = userType;
                    }
                    break;
            case 108:  // LiveChartsCore.Measure.ZoomAndPanMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_108_ZoomAndPanMode;
                    userType.AddEnumValue("None", LiveChartsCore.Measure.ZoomAndPanMode.None);
                    userType.AddEnumValue("PanX", LiveChartsCore.Measure.ZoomAndPanMode.PanX);
                    userType.AddEnumValue("ZoomX", LiveChartsCore.Measure.ZoomAndPanMode.ZoomX);
                    userType.AddEnumValue("X", LiveChartsCore.Measure.ZoomAndPanMode.X);
                    userType.AddEnumValue("PanY", LiveChartsCore.Measure.ZoomAndPanMode.PanY);
                    userType.AddEnumValue("ZoomY", LiveChartsCore.Measure.ZoomAndPanMode.ZoomY);
                    userType.AddEnumValue("Y", LiveChartsCore.Measure.ZoomAndPanMode.Y);
                    userType.AddEnumValue("Both", LiveChartsCore.Measure.ZoomAndPanMode.Both);
                    userType.AddEnumValue("NoFit", LiveChartsCore.Measure.ZoomAndPanMode.NoFit);
                    userType.AddEnumValue("NoZoomBySection", LiveChartsCore.Measure.ZoomAndPanMode.NoZoomBySection);
                    userType.AddEnumValue("InvertPanningPointerTrigger", LiveChartsCore.Measure.ZoomAndPanMode.InvertPanningPointerTrigger);
                    xamlType = userType;
                    }
                    break;
            case 109:  // LiveChartsCore.Measure.FindingStrategy
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_109_FindingStrategy;
                    userType.AddEnumValue("Automatic", LiveChartsCore.Measure.FindingStrategy.Automatic);
                    userType.AddEnumValue("CompareAll", LiveChartsCore.Measure.FindingStrategy.CompareAll);
                    userType.AddEnumValue("CompareOnlyX", LiveChartsCore.Measure.FindingStrategy.CompareOnlyX);
                    userType.AddEnumValue("CompareOnlyY", LiveChartsCore.Measure.FindingStrategy.CompareOnlyY);
                    userType.AddEnumValue("CompareAllTakeClosest", LiveChartsCore.Measure.FindingStrategy.CompareAllTakeClosest);
                    userType.AddEnumValue("CompareOnlyXTakeClosest", LiveChartsCore.Measure.FindingStrategy.CompareOnlyXTakeClosest);
                    userType.AddEnumValue("CompareOnlyYTakeClosest", LiveChartsCore.Measure.FindingStrategy.CompareOnlyYTakeClosest);
                    userType.AddEnumValue("ExactMatch", LiveChartsCore.Measure.FindingStrategy.ExactMatch);
                    userType.AddEnumValue("ExactMatchTakeClosest", LiveChartsCore.Measure.FindingStrategy.ExactMatchTakeClosest);
                    xamlType = userType;
                    }
                    break;
            case 110:  // Microsoft.UI.Xaml.Controls.ProgressRing
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_110_ProgressRing;
                    userType.StaticInitializer = StaticInitializer_110_ProgressRing;
                    userType.AddMemberName("IsActive");
                    userType.AddMemberName("IsIndeterminate");
                    userType.AddMemberName("Maximum");
                    userType.AddMemberName("Minimum");
                    userType.AddMemberName("TemplateSettings");
                    userType.AddMemberName("Value");
                    xamlType = userType;
                    }
                    break;
            case 111:  // Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_111_ProgressRingTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 112:  // IxlaNia.Views.JournalPage
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_112_JournalPage;
                    userType.StaticInitializer = StaticInitializer_112_JournalPage;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 113:  // IxlaNia.ViewModels.JournalViewModel
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_113_JournalViewModel;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 114:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 115:  // Microsoft.UI.Xaml.Controls.NumberBox
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_115_NumberBox;
                    userType.StaticInitializer = StaticInitializer_115_NumberBox;
                    userType.AddMemberName("Value");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("AcceptsExpression");
                    userType.AddMemberName("Description");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("IsWrapEnabled");
                    userType.AddMemberName("LargeChange");
                    userType.AddMemberName("Maximum");
                    userType.AddMemberName("Minimum");
                    userType.AddMemberName("NumberFormatter");
                    userType.AddMemberName("PlaceholderText");
                    userType.AddMemberName("PreventKeyboardDisplayOnProgrammaticFocus");
                    userType.AddMemberName("SelectionFlyout");
                    userType.AddMemberName("SelectionHighlightColor");
                    userType.AddMemberName("SmallChange");
                    userType.AddMemberName("SpinButtonPlacementMode");
                    userType.AddMemberName("Text");
                    userType.AddMemberName("TextReadingOrder");
                    userType.AddMemberName("ValidationMode");
                    xamlType = userType;
                    }
                    break;
            case 116:  // Microsoft.UI.Xaml.Controls.INumberFormatter2
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_116_INumberFormatter2;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 117:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 118:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 119:  // Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_119_NumberBoxSpinButtonPlacementMode;
                    userType.AddEnumValue("Hidden", Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode.Hidden);
                    userType.AddEnumValue("Compact", Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode.Compact);
                    userType.AddEnumValue("Inline", Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode.Inline);
                    xamlType = userType;
                    }
                    break;
            case 120:
                xamlType = new global::Microsoft.UI.Xaml.Markup.XamlSystemBaseType(typeName, type);
                break;
            case 121:  // Microsoft.UI.Xaml.Controls.NumberBoxValidationMode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_121_NumberBoxValidationMode;
                    userType.AddEnumValue("InvalidInputOverwritten", Microsoft.UI.Xaml.Controls.NumberBoxValidationMode.InvalidInputOverwritten);
                    userType.AddEnumValue("Disabled", Microsoft.UI.Xaml.Controls.NumberBoxValidationMode.Disabled);
                    xamlType = userType;
                    }
                    break;
            case 122:  // Microsoft.UI.Xaml.Controls.Expander
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_122_Expander;
                    userType.StaticInitializer = StaticInitializer_122_Expander;
                    userType.AddMemberName("Header");
                    userType.AddMemberName("ExpandDirection");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("HeaderTemplateSelector");
                    userType.AddMemberName("IsExpanded");
                    userType.AddMemberName("TemplateSettings");
                    xamlType = userType;
                    }
                    break;
            case 123:  // Microsoft.UI.Xaml.Controls.ExpandDirection
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_123_ExpandDirection;
                    userType.AddEnumValue("Down", Microsoft.UI.Xaml.Controls.ExpandDirection.Down);
                    userType.AddEnumValue("Up", Microsoft.UI.Xaml.Controls.ExpandDirection.Up);
                    xamlType = userType;
                    }
                    break;
            case 124:  // Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_124_ExpanderTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            case 125:  // IxlaNia.Views.SettingsPage
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_125_SettingsPage;
                    userType.StaticInitializer = StaticInitializer_125_SettingsPage;
                    userType.AddMemberName("ViewModel");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 126:  // IxlaNia.ViewModels.SettingsViewModel
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    userType.StaticInitializer = StaticInitializer_126_SettingsViewModel;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    }
                    break;
            case 127:  // Microsoft.UI.Xaml.Controls.TreeViewNode
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.Activator = Activate_127_TreeViewNode;
                    userType.StaticInitializer = StaticInitializer_127_TreeViewNode;
                    userType.AddMemberName("Children");
                    userType.AddMemberName("Content");
                    userType.AddMemberName("Depth");
                    userType.AddMemberName("HasChildren");
                    userType.AddMemberName("HasUnrealizedChildren");
                    userType.AddMemberName("IsExpanded");
                    userType.AddMemberName("Parent");
                    userType.SetIsBindable();
                    xamlType = userType;
                    }
                    break;
            case 128:
                {
                    global::Microsoft.UI.Xaml.Markup.XamlUserType userType = new global::Microsoft.UI.Xaml.Markup.XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_128_IList;
                    userType.CollectionAdd = VectorAdd_128_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    }
                    break;
            }
            return xamlType;
        }
    }
}
