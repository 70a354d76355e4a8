namespace IxlaNia.IxlaNia_XamlTypeInfo {
    internal partial class XamlTypeInfoProvider {
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName) {
            global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember xamlMember = null;
            switch (longMemberName) {
            case "Microsoft.UI.Xaml.Controls.XamlControlsResources.UseCompactResources":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.XamlControlsResources"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "UseCompactResources", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_0_XamlControlsResources_UseCompactResources;
                xamlMember.Setter = set_0_XamlControlsResources_UseCompactResources;
                break;
            case "Microsoft.UI.Xaml.Media.MicaBackdrop.Kind":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Media.MicaBackdrop"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Kind", "Microsoft.UI.Composition.SystemBackdrops.MicaKind");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_1_MicaBackdrop_Kind;
                xamlMember.Setter = set_1_MicaBackdrop_Kind;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.IsBackButtonVisible":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsBackButtonVisible", "Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_2_NavigationView_IsBackButtonVisible;
                xamlMember.Setter = set_2_NavigationView_IsBackButtonVisible;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneToggleButtonVisible":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsPaneToggleButtonVisible", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_3_NavigationView_IsPaneToggleButtonVisible;
                xamlMember.Setter = set_3_NavigationView_IsPaneToggleButtonVisible;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.IsSettingsVisible":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsSettingsVisible", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_4_NavigationView_IsSettingsVisible;
                xamlMember.Setter = set_4_NavigationView_IsSettingsVisible;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.PaneDisplayMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PaneDisplayMode", "Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_5_NavigationView_PaneDisplayMode;
                xamlMember.Setter = set_5_NavigationView_PaneDisplayMode;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneOpen":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsPaneOpen", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_6_NavigationView_IsPaneOpen;
                xamlMember.Setter = set_6_NavigationView_IsPaneOpen;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.CompactPaneLength":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CompactPaneLength", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_7_NavigationView_CompactPaneLength;
                xamlMember.Setter = set_7_NavigationView_CompactPaneLength;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.OpenPaneLength":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "OpenPaneLength", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_8_NavigationView_OpenPaneLength;
                xamlMember.Setter = set_8_NavigationView_OpenPaneLength;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.CompactModeThresholdWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CompactModeThresholdWidth", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_9_NavigationView_CompactModeThresholdWidth;
                xamlMember.Setter = set_9_NavigationView_CompactModeThresholdWidth;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.ExpandedModeThresholdWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ExpandedModeThresholdWidth", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_10_NavigationView_ExpandedModeThresholdWidth;
                xamlMember.Setter = set_10_NavigationView_ExpandedModeThresholdWidth;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItems":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItems", "System.Collections.Generic.IList`1<Object>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_11_NavigationView_MenuItems;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.AlwaysShowHeader":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AlwaysShowHeader", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_12_NavigationView_AlwaysShowHeader;
                xamlMember.Setter = set_12_NavigationView_AlwaysShowHeader;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.AutoSuggestBox":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AutoSuggestBox", "Microsoft.UI.Xaml.Controls.AutoSuggestBox");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_13_NavigationView_AutoSuggestBox;
                xamlMember.Setter = set_13_NavigationView_AutoSuggestBox;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.ContentOverlay":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ContentOverlay", "Microsoft.UI.Xaml.UIElement");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_14_NavigationView_ContentOverlay;
                xamlMember.Setter = set_14_NavigationView_ContentOverlay;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.DisplayMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DisplayMode", "Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_15_NavigationView_DisplayMode;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItems":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FooterMenuItems", "System.Collections.Generic.IList`1<Object>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_16_NavigationView_FooterMenuItems;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItemsSource":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FooterMenuItemsSource", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_17_NavigationView_FooterMenuItemsSource;
                xamlMember.Setter = set_17_NavigationView_FooterMenuItemsSource;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.Header":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Header", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_18_NavigationView_Header;
                xamlMember.Setter = set_18_NavigationView_Header;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.HeaderTemplate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_19_NavigationView_HeaderTemplate;
                xamlMember.Setter = set_19_NavigationView_HeaderTemplate;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.IsBackEnabled":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsBackEnabled", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_20_NavigationView_IsBackEnabled;
                xamlMember.Setter = set_20_NavigationView_IsBackEnabled;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneVisible":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsPaneVisible", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_21_NavigationView_IsPaneVisible;
                xamlMember.Setter = set_21_NavigationView_IsPaneVisible;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.IsTitleBarAutoPaddingEnabled":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsTitleBarAutoPaddingEnabled", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_22_NavigationView_IsTitleBarAutoPaddingEnabled;
                xamlMember.Setter = set_22_NavigationView_IsTitleBarAutoPaddingEnabled;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItemContainerStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_23_NavigationView_MenuItemContainerStyle;
                xamlMember.Setter = set_23_NavigationView_MenuItemContainerStyle;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyleSelector":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItemContainerStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_24_NavigationView_MenuItemContainerStyleSelector;
                xamlMember.Setter = set_24_NavigationView_MenuItemContainerStyleSelector;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItemTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_25_NavigationView_MenuItemTemplate;
                xamlMember.Setter = set_25_NavigationView_MenuItemTemplate;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplateSelector":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItemTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_26_NavigationView_MenuItemTemplateSelector;
                xamlMember.Setter = set_26_NavigationView_MenuItemTemplateSelector;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemsSource":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItemsSource", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_27_NavigationView_MenuItemsSource;
                xamlMember.Setter = set_27_NavigationView_MenuItemsSource;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.OverflowLabelMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "OverflowLabelMode", "Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_28_NavigationView_OverflowLabelMode;
                xamlMember.Setter = set_28_NavigationView_OverflowLabelMode;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.PaneCustomContent":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PaneCustomContent", "Microsoft.UI.Xaml.UIElement");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_29_NavigationView_PaneCustomContent;
                xamlMember.Setter = set_29_NavigationView_PaneCustomContent;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.PaneFooter":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PaneFooter", "Microsoft.UI.Xaml.UIElement");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_30_NavigationView_PaneFooter;
                xamlMember.Setter = set_30_NavigationView_PaneFooter;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.PaneHeader":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PaneHeader", "Microsoft.UI.Xaml.UIElement");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_31_NavigationView_PaneHeader;
                xamlMember.Setter = set_31_NavigationView_PaneHeader;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.PaneTitle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PaneTitle", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_32_NavigationView_PaneTitle;
                xamlMember.Setter = set_32_NavigationView_PaneTitle;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.PaneToggleButtonStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PaneToggleButtonStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_33_NavigationView_PaneToggleButtonStyle;
                xamlMember.Setter = set_33_NavigationView_PaneToggleButtonStyle;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.SelectedItem":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectedItem", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_34_NavigationView_SelectedItem;
                xamlMember.Setter = set_34_NavigationView_SelectedItem;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.SelectionFollowsFocus":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectionFollowsFocus", "Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_35_NavigationView_SelectionFollowsFocus;
                xamlMember.Setter = set_35_NavigationView_SelectionFollowsFocus;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.SettingsItem":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SettingsItem", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_36_NavigationView_SettingsItem;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.ShoulderNavigationEnabled":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ShoulderNavigationEnabled", "Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_37_NavigationView_ShoulderNavigationEnabled;
                xamlMember.Setter = set_37_NavigationView_ShoulderNavigationEnabled;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationView.TemplateSettings":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_38_NavigationView_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.Icon":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Icon", "Microsoft.UI.Xaml.Controls.IconElement");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_39_NavigationViewItem_Icon;
                xamlMember.Setter = set_39_NavigationViewItem_Icon;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.CompactPaneLength":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CompactPaneLength", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_40_NavigationViewItem_CompactPaneLength;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.HasUnrealizedChildren":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HasUnrealizedChildren", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_41_NavigationViewItem_HasUnrealizedChildren;
                xamlMember.Setter = set_41_NavigationViewItem_HasUnrealizedChildren;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.InfoBadge":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "InfoBadge", "Microsoft.UI.Xaml.Controls.InfoBadge");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_42_NavigationViewItem_InfoBadge;
                xamlMember.Setter = set_42_NavigationViewItem_InfoBadge;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.IsChildSelected":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsChildSelected", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_43_NavigationViewItem_IsChildSelected;
                xamlMember.Setter = set_43_NavigationViewItem_IsChildSelected;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.IsExpanded":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsExpanded", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_44_NavigationViewItem_IsExpanded;
                xamlMember.Setter = set_44_NavigationViewItem_IsExpanded;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItems":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItems", "System.Collections.Generic.IList`1<Object>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_45_NavigationViewItem_MenuItems;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItemsSource":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MenuItemsSource", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_46_NavigationViewItem_MenuItemsSource;
                xamlMember.Setter = set_46_NavigationViewItem_MenuItemsSource;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItem.SelectsOnInvoked":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectsOnInvoked", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_47_NavigationViewItem_SelectsOnInvoked;
                xamlMember.Setter = set_47_NavigationViewItem_SelectsOnInvoked;
                break;
            case "Microsoft.UI.Xaml.Controls.NavigationViewItemBase.IsSelected":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsSelected", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_48_NavigationViewItemBase_IsSelected;
                xamlMember.Setter = set_48_NavigationViewItemBase_IsSelected;
                break;
            case "IxlaNia.Pages.AboutPage.ViewModel":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Pages.AboutPage"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ViewModel", "SelriZo.App.ViewModels.LogsViewModel");
                xamlMember.Getter = get_49_AboutPage_ViewModel;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Content":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Content", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_50_InfoBar_Content;
                xamlMember.Setter = set_50_InfoBar_Content;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Severity":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Severity", "Microsoft.UI.Xaml.Controls.InfoBarSeverity");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_51_InfoBar_Severity;
                xamlMember.Setter = set_51_InfoBar_Severity;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IsOpen":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsOpen", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_52_InfoBar_IsOpen;
                xamlMember.Setter = set_52_InfoBar_IsOpen;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IsClosable":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsClosable", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_53_InfoBar_IsClosable;
                xamlMember.Setter = set_53_InfoBar_IsClosable;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Title":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Title", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_54_InfoBar_Title;
                xamlMember.Setter = set_54_InfoBar_Title;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Message":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Message", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_55_InfoBar_Message;
                xamlMember.Setter = set_55_InfoBar_Message;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.ActionButton":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ActionButton", "Microsoft.UI.Xaml.Controls.Primitives.ButtonBase");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_56_InfoBar_ActionButton;
                xamlMember.Setter = set_56_InfoBar_ActionButton;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CloseButtonCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_57_InfoBar_CloseButtonCommand;
                xamlMember.Setter = set_57_InfoBar_CloseButtonCommand;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommandParameter":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CloseButtonCommandParameter", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_58_InfoBar_CloseButtonCommandParameter;
                xamlMember.Setter = set_58_InfoBar_CloseButtonCommandParameter;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CloseButtonStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_59_InfoBar_CloseButtonStyle;
                xamlMember.Setter = set_59_InfoBar_CloseButtonStyle;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.ContentTemplate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ContentTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_60_InfoBar_ContentTemplate;
                xamlMember.Setter = set_60_InfoBar_ContentTemplate;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IconSource":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IconSource", "Microsoft.UI.Xaml.Controls.IconSource");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_61_InfoBar_IconSource;
                xamlMember.Setter = set_61_InfoBar_IconSource;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IsIconVisible":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsIconVisible", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_62_InfoBar_IsIconVisible;
                xamlMember.Setter = set_62_InfoBar_IsIconVisible;
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.TemplateSettings":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_63_InfoBar_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "IxlaNia.Converters.PlatformToBrushConverter.IsBackground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Converters.PlatformToBrushConverter"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsBackground", "Boolean");
                xamlMember.Getter = get_64_PlatformToBrushConverter_IsBackground;
                xamlMember.Setter = set_64_PlatformToBrushConverter_IsBackground;
                break;
            case "IxlaNia.Converters.DelayToBrushConverter.IsBackground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Converters.DelayToBrushConverter"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsBackground", "Boolean");
                xamlMember.Getter = get_65_DelayToBrushConverter_IsBackground;
                xamlMember.Setter = set_65_DelayToBrushConverter_IsBackground;
                break;
            case "IxlaNia.Converters.StateToBrushConverter.IsBackground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Converters.StateToBrushConverter"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsBackground", "Boolean");
                xamlMember.Getter = get_66_StateToBrushConverter_IsBackground;
                xamlMember.Setter = set_66_StateToBrushConverter_IsBackground;
                break;
            case "IxlaNia.Pages.HistoryPage.ViewModel":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Pages.HistoryPage"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ViewModel", "IxlaNia.ViewModels.HistoryViewModel");
                xamlMember.Getter = get_67_HistoryPage_ViewModel;
                xamlMember.SetIsReadOnly();
                break;
            case "IxlaNia.Pages.HomePage.ViewModel":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Pages.HomePage"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ViewModel", "SelriZo.App.ViewModels.DashboardViewModel");
                xamlMember.Getter = get_68_HomePage_ViewModel;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.AutoGenerateColumns":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AutoGenerateColumns", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_69_DataGrid_AutoGenerateColumns;
                xamlMember.Setter = set_69_DataGrid_AutoGenerateColumns;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.ItemsSource":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ItemsSource", "System.Collections.IEnumerable");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_70_DataGrid_ItemsSource;
                xamlMember.Setter = set_70_DataGrid_ItemsSource;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.GridLinesVisibility":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "GridLinesVisibility", "CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_71_DataGrid_GridLinesVisibility;
                xamlMember.Setter = set_71_DataGrid_GridLinesVisibility;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.HeadersVisibility":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HeadersVisibility", "CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_72_DataGrid_HeadersVisibility;
                xamlMember.Setter = set_72_DataGrid_HeadersVisibility;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowHeight":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowHeight", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_73_DataGrid_RowHeight;
                xamlMember.Setter = set_73_DataGrid_RowHeight;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.ColumnHeaderHeight":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ColumnHeaderHeight", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_74_DataGrid_ColumnHeaderHeight;
                xamlMember.Setter = set_74_DataGrid_ColumnHeaderHeight;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.IsReadOnly":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsReadOnly", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_75_DataGrid_IsReadOnly;
                xamlMember.Setter = set_75_DataGrid_IsReadOnly;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.SelectionMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectionMode", "CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_76_DataGrid_SelectionMode;
                xamlMember.Setter = set_76_DataGrid_SelectionMode;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.HorizontalScrollBarVisibility":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HorizontalScrollBarVisibility", "Microsoft.UI.Xaml.Controls.ScrollBarVisibility");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_77_DataGrid_HorizontalScrollBarVisibility;
                xamlMember.Setter = set_77_DataGrid_HorizontalScrollBarVisibility;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.VerticalScrollBarVisibility":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "VerticalScrollBarVisibility", "Microsoft.UI.Xaml.Controls.ScrollBarVisibility");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_78_DataGrid_VerticalScrollBarVisibility;
                xamlMember.Setter = set_78_DataGrid_VerticalScrollBarVisibility;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.CanUserSortColumns":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CanUserSortColumns", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_79_DataGrid_CanUserSortColumns;
                xamlMember.Setter = set_79_DataGrid_CanUserSortColumns;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.Columns":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Columns", "System.Collections.ObjectModel.ObservableCollection`1<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>");
                xamlMember.Getter = get_80_DataGrid_Columns;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.ActualWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ActualWidth", "Double");
                xamlMember.Getter = get_81_DataGridColumn_ActualWidth;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.CanUserReorder":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CanUserReorder", "Boolean");
                xamlMember.Getter = get_82_DataGridColumn_CanUserReorder;
                xamlMember.Setter = set_82_DataGridColumn_CanUserReorder;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.CanUserResize":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CanUserResize", "Boolean");
                xamlMember.Getter = get_83_DataGridColumn_CanUserResize;
                xamlMember.Setter = set_83_DataGridColumn_CanUserResize;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.CanUserSort":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CanUserSort", "Boolean");
                xamlMember.Getter = get_84_DataGridColumn_CanUserSort;
                xamlMember.Setter = set_84_DataGridColumn_CanUserSort;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.CellStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CellStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.Getter = get_85_DataGridColumn_CellStyle;
                xamlMember.Setter = set_85_DataGridColumn_CellStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.ClipboardContentBinding":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ClipboardContentBinding", "Microsoft.UI.Xaml.Data.Binding");
                xamlMember.Getter = get_86_DataGridColumn_ClipboardContentBinding;
                xamlMember.Setter = set_86_DataGridColumn_ClipboardContentBinding;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.DisplayIndex":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DisplayIndex", "Int32");
                xamlMember.Getter = get_87_DataGridColumn_DisplayIndex;
                xamlMember.Setter = set_87_DataGridColumn_DisplayIndex;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.DragIndicatorStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DragIndicatorStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.Getter = get_88_DataGridColumn_DragIndicatorStyle;
                xamlMember.Setter = set_88_DataGridColumn_DragIndicatorStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.HeaderStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HeaderStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.Getter = get_89_DataGridColumn_HeaderStyle;
                xamlMember.Setter = set_89_DataGridColumn_HeaderStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.Header":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Header", "Object");
                xamlMember.Getter = get_90_DataGridColumn_Header;
                xamlMember.Setter = set_90_DataGridColumn_Header;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.IsAutoGenerated":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsAutoGenerated", "Boolean");
                xamlMember.Getter = get_91_DataGridColumn_IsAutoGenerated;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.IsFrozen":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsFrozen", "Boolean");
                xamlMember.Getter = get_92_DataGridColumn_IsFrozen;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.IsReadOnly":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsReadOnly", "Boolean");
                xamlMember.Getter = get_93_DataGridColumn_IsReadOnly;
                xamlMember.Setter = set_93_DataGridColumn_IsReadOnly;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.MaxWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MaxWidth", "Double");
                xamlMember.Getter = get_94_DataGridColumn_MaxWidth;
                xamlMember.Setter = set_94_DataGridColumn_MaxWidth;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.MinWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MinWidth", "Double");
                xamlMember.Getter = get_95_DataGridColumn_MinWidth;
                xamlMember.Setter = set_95_DataGridColumn_MinWidth;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.SortDirection":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SortDirection", "System.Nullable`1<CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection>");
                xamlMember.Getter = get_96_DataGridColumn_SortDirection;
                xamlMember.Setter = set_96_DataGridColumn_SortDirection;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.Tag":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Tag", "Object");
                xamlMember.Getter = get_97_DataGridColumn_Tag;
                xamlMember.Setter = set_97_DataGridColumn_Tag;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.Visibility":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Visibility", "Microsoft.UI.Xaml.Visibility");
                xamlMember.Getter = get_98_DataGridColumn_Visibility;
                xamlMember.Setter = set_98_DataGridColumn_Visibility;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridColumn.Width":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Width", "CommunityToolkit.WinUI.UI.Controls.DataGridLength");
                xamlMember.Getter = get_99_DataGridColumn_Width;
                xamlMember.Setter = set_99_DataGridColumn_Width;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.AlternatingRowBackground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AlternatingRowBackground", "Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_100_DataGrid_AlternatingRowBackground;
                xamlMember.Setter = set_100_DataGrid_AlternatingRowBackground;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.AlternatingRowForeground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AlternatingRowForeground", "Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_101_DataGrid_AlternatingRowForeground;
                xamlMember.Setter = set_101_DataGrid_AlternatingRowForeground;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.AreRowDetailsFrozen":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AreRowDetailsFrozen", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_102_DataGrid_AreRowDetailsFrozen;
                xamlMember.Setter = set_102_DataGrid_AreRowDetailsFrozen;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.AreRowGroupHeadersFrozen":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AreRowGroupHeadersFrozen", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_103_DataGrid_AreRowGroupHeadersFrozen;
                xamlMember.Setter = set_103_DataGrid_AreRowGroupHeadersFrozen;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.CanUserReorderColumns":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CanUserReorderColumns", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_104_DataGrid_CanUserReorderColumns;
                xamlMember.Setter = set_104_DataGrid_CanUserReorderColumns;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.CanUserResizeColumns":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CanUserResizeColumns", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_105_DataGrid_CanUserResizeColumns;
                xamlMember.Setter = set_105_DataGrid_CanUserResizeColumns;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.CellStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CellStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_106_DataGrid_CellStyle;
                xamlMember.Setter = set_106_DataGrid_CellStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.ClipboardCopyMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ClipboardCopyMode", "CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_107_DataGrid_ClipboardCopyMode;
                xamlMember.Setter = set_107_DataGrid_ClipboardCopyMode;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.ColumnHeaderStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ColumnHeaderStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_108_DataGrid_ColumnHeaderStyle;
                xamlMember.Setter = set_108_DataGrid_ColumnHeaderStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.ColumnWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ColumnWidth", "CommunityToolkit.WinUI.UI.Controls.DataGridLength");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_109_DataGrid_ColumnWidth;
                xamlMember.Setter = set_109_DataGrid_ColumnWidth;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.DataFetchSize":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DataFetchSize", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_110_DataGrid_DataFetchSize;
                xamlMember.Setter = set_110_DataGrid_DataFetchSize;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.DragIndicatorStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DragIndicatorStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_111_DataGrid_DragIndicatorStyle;
                xamlMember.Setter = set_111_DataGrid_DragIndicatorStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.DropLocationIndicatorStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DropLocationIndicatorStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_112_DataGrid_DropLocationIndicatorStyle;
                xamlMember.Setter = set_112_DataGrid_DropLocationIndicatorStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.FrozenColumnCount":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FrozenColumnCount", "Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_113_DataGrid_FrozenColumnCount;
                xamlMember.Setter = set_113_DataGrid_FrozenColumnCount;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.HorizontalGridLinesBrush":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HorizontalGridLinesBrush", "Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_114_DataGrid_HorizontalGridLinesBrush;
                xamlMember.Setter = set_114_DataGrid_HorizontalGridLinesBrush;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.IsValid":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsValid", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_115_DataGrid_IsValid;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.IncrementalLoadingThreshold":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IncrementalLoadingThreshold", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_116_DataGrid_IncrementalLoadingThreshold;
                xamlMember.Setter = set_116_DataGrid_IncrementalLoadingThreshold;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.IncrementalLoadingTrigger":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IncrementalLoadingTrigger", "Microsoft.UI.Xaml.Controls.IncrementalLoadingTrigger");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_117_DataGrid_IncrementalLoadingTrigger;
                xamlMember.Setter = set_117_DataGrid_IncrementalLoadingTrigger;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.MaxColumnWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MaxColumnWidth", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_118_DataGrid_MaxColumnWidth;
                xamlMember.Setter = set_118_DataGrid_MaxColumnWidth;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.MinColumnWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MinColumnWidth", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_119_DataGrid_MinColumnWidth;
                xamlMember.Setter = set_119_DataGrid_MinColumnWidth;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowBackground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowBackground", "Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_120_DataGrid_RowBackground;
                xamlMember.Setter = set_120_DataGrid_RowBackground;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowDetailsTemplate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowDetailsTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_121_DataGrid_RowDetailsTemplate;
                xamlMember.Setter = set_121_DataGrid_RowDetailsTemplate;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowDetailsVisibilityMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowDetailsVisibilityMode", "CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_122_DataGrid_RowDetailsVisibilityMode;
                xamlMember.Setter = set_122_DataGrid_RowDetailsVisibilityMode;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowForeground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowForeground", "Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_123_DataGrid_RowForeground;
                xamlMember.Setter = set_123_DataGrid_RowForeground;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowHeaderWidth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowHeaderWidth", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_124_DataGrid_RowHeaderWidth;
                xamlMember.Setter = set_124_DataGrid_RowHeaderWidth;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowHeaderStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowHeaderStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_125_DataGrid_RowHeaderStyle;
                xamlMember.Setter = set_125_DataGrid_RowHeaderStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_126_DataGrid_RowStyle;
                xamlMember.Setter = set_126_DataGrid_RowStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.SelectedIndex":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectedIndex", "Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_127_DataGrid_SelectedIndex;
                xamlMember.Setter = set_127_DataGrid_SelectedIndex;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.SelectedItem":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectedItem", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_128_DataGrid_SelectedItem;
                xamlMember.Setter = set_128_DataGrid_SelectedItem;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.VerticalGridLinesBrush":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "VerticalGridLinesBrush", "Microsoft.UI.Xaml.Media.Brush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_129_DataGrid_VerticalGridLinesBrush;
                xamlMember.Setter = set_129_DataGrid_VerticalGridLinesBrush;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.CurrentColumn":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CurrentColumn", "CommunityToolkit.WinUI.UI.Controls.DataGridColumn");
                xamlMember.Getter = get_130_DataGrid_CurrentColumn;
                xamlMember.Setter = set_130_DataGrid_CurrentColumn;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowGroupHeaderPropertyNameAlternative":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowGroupHeaderPropertyNameAlternative", "String");
                xamlMember.Getter = get_131_DataGrid_RowGroupHeaderPropertyNameAlternative;
                xamlMember.Setter = set_131_DataGrid_RowGroupHeaderPropertyNameAlternative;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.RowGroupHeaderStyles":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "RowGroupHeaderStyles", "System.Collections.ObjectModel.ObservableCollection`1<Microsoft.UI.Xaml.Style>");
                xamlMember.Getter = get_132_DataGrid_RowGroupHeaderStyles;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGrid.SelectedItems":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGrid"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectedItems", "System.Collections.IList");
                xamlMember.Getter = get_133_DataGrid_SelectedItems;
                xamlMember.SetIsReadOnly();
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn.Binding":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Binding", "Microsoft.UI.Xaml.Data.Binding");
                xamlMember.Getter = get_134_DataGridBoundColumn_Binding;
                xamlMember.Setter = set_134_DataGridBoundColumn_Binding;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn.FontFamily":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FontFamily", "Microsoft.UI.Xaml.Media.FontFamily");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_135_DataGridTextColumn_FontFamily;
                xamlMember.Setter = set_135_DataGridTextColumn_FontFamily;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn.FontSize":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FontSize", "Double");
                xamlMember.Getter = get_136_DataGridTextColumn_FontSize;
                xamlMember.Setter = set_136_DataGridTextColumn_FontSize;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn.FontStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FontStyle", "Windows.UI.Text.FontStyle");
                xamlMember.Getter = get_137_DataGridTextColumn_FontStyle;
                xamlMember.Setter = set_137_DataGridTextColumn_FontStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn.FontWeight":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FontWeight", "Windows.UI.Text.FontWeight");
                xamlMember.Getter = get_138_DataGridTextColumn_FontWeight;
                xamlMember.Setter = set_138_DataGridTextColumn_FontWeight;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn.Foreground":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Foreground", "Microsoft.UI.Xaml.Media.Brush");
                xamlMember.Getter = get_139_DataGridTextColumn_Foreground;
                xamlMember.Setter = set_139_DataGridTextColumn_Foreground;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn.ClipboardContentBinding":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ClipboardContentBinding", "Microsoft.UI.Xaml.Data.Binding");
                xamlMember.Getter = get_140_DataGridBoundColumn_ClipboardContentBinding;
                xamlMember.Setter = set_140_DataGridBoundColumn_ClipboardContentBinding;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn.EditingElementStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "EditingElementStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.Getter = get_141_DataGridBoundColumn_EditingElementStyle;
                xamlMember.Setter = set_141_DataGridBoundColumn_EditingElementStyle;
                break;
            case "CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn.ElementStyle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ElementStyle", "Microsoft.UI.Xaml.Style");
                xamlMember.Getter = get_142_DataGridBoundColumn_ElementStyle;
                xamlMember.Setter = set_142_DataGridBoundColumn_ElementStyle;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.Series":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Series", "System.Collections.Generic.IEnumerable`1<LiveChartsCore.ISeries>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_143_SourceGenChart_Series;
                xamlMember.Setter = set_143_SourceGenChart_Series;
                break;
            case "LiveChartsGeneratedCode.SourceGenPieChart.IsClockwise":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenPieChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsClockwise", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_144_SourceGenPieChart_IsClockwise;
                xamlMember.Setter = set_144_SourceGenPieChart_IsClockwise;
                break;
            case "LiveChartsGeneratedCode.SourceGenPieChart.InitialRotation":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenPieChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "InitialRotation", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_145_SourceGenPieChart_InitialRotation;
                xamlMember.Setter = set_145_SourceGenPieChart_InitialRotation;
                break;
            case "LiveChartsGeneratedCode.SourceGenPieChart.MaxAngle":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenPieChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MaxAngle", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_146_SourceGenPieChart_MaxAngle;
                xamlMember.Setter = set_146_SourceGenPieChart_MaxAngle;
                break;
            case "LiveChartsGeneratedCode.SourceGenPieChart.MaxValue":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenPieChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MaxValue", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_147_SourceGenPieChart_MaxValue;
                xamlMember.Setter = set_147_SourceGenPieChart_MaxValue;
                break;
            case "LiveChartsGeneratedCode.SourceGenPieChart.MinValue":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenPieChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MinValue", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_148_SourceGenPieChart_MinValue;
                xamlMember.Setter = set_148_SourceGenPieChart_MinValue;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.CoreCanvas":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CoreCanvas", "LiveChartsCore.Motion.CoreMotionCanvas");
                xamlMember.Getter = get_149_SourceGenChart_CoreCanvas;
                xamlMember.SetIsReadOnly();
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.CoreChart":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "CoreChart", "LiveChartsCore.Chart");
                xamlMember.Getter = get_150_SourceGenChart_CoreChart;
                xamlMember.SetIsReadOnly();
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.Tooltip":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Tooltip", "LiveChartsCore.Kernel.Sketches.IChartTooltip");
                xamlMember.Getter = get_151_SourceGenChart_Tooltip;
                xamlMember.Setter = set_151_SourceGenChart_Tooltip;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.Legend":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Legend", "LiveChartsCore.Kernel.Sketches.IChartLegend");
                xamlMember.Getter = get_152_SourceGenChart_Legend;
                xamlMember.Setter = set_152_SourceGenChart_Legend;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.ChartTheme":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ChartTheme", "LiveChartsCore.Themes.Theme");
                xamlMember.Getter = get_153_SourceGenChart_ChartTheme;
                xamlMember.Setter = set_153_SourceGenChart_ChartTheme;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.UpdaterThrottler":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "UpdaterThrottler", "TimeSpan");
                xamlMember.Getter = get_154_SourceGenChart_UpdaterThrottler;
                xamlMember.Setter = set_154_SourceGenChart_UpdaterThrottler;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.AutoUpdateEnabled":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AutoUpdateEnabled", "Boolean");
                xamlMember.Getter = get_155_SourceGenChart_AutoUpdateEnabled;
                xamlMember.Setter = set_155_SourceGenChart_AutoUpdateEnabled;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.UpdateStartedCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "UpdateStartedCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_156_SourceGenChart_UpdateStartedCommand;
                xamlMember.Setter = set_156_SourceGenChart_UpdateStartedCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.DataPointerDownCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DataPointerDownCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_157_SourceGenChart_DataPointerDownCommand;
                xamlMember.Setter = set_157_SourceGenChart_DataPointerDownCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.HoveredPointsChangedCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HoveredPointsChangedCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_158_SourceGenChart_HoveredPointsChangedCommand;
                xamlMember.Setter = set_158_SourceGenChart_HoveredPointsChangedCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.ChartPointPointerDownCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ChartPointPointerDownCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_159_SourceGenChart_ChartPointPointerDownCommand;
                xamlMember.Setter = set_159_SourceGenChart_ChartPointPointerDownCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.VisualElementsPointerDownCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "VisualElementsPointerDownCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_160_SourceGenChart_VisualElementsPointerDownCommand;
                xamlMember.Setter = set_160_SourceGenChart_VisualElementsPointerDownCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.PointerPressedCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PointerPressedCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_161_SourceGenChart_PointerPressedCommand;
                xamlMember.Setter = set_161_SourceGenChart_PointerPressedCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.PointerMoveCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PointerMoveCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_162_SourceGenChart_PointerMoveCommand;
                xamlMember.Setter = set_162_SourceGenChart_PointerMoveCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.PointerReleasedCommand":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PointerReleasedCommand", "System.Windows.Input.ICommand");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_163_SourceGenChart_PointerReleasedCommand;
                xamlMember.Setter = set_163_SourceGenChart_PointerReleasedCommand;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.AnimationsSpeed":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AnimationsSpeed", "TimeSpan");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_164_SourceGenChart_AnimationsSpeed;
                xamlMember.Setter = set_164_SourceGenChart_AnimationsSpeed;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.EasingFunction":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "EasingFunction", "System.Func`2<Single, Single>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_165_SourceGenChart_EasingFunction;
                xamlMember.Setter = set_165_SourceGenChart_EasingFunction;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.DrawMargin":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DrawMargin", "LiveChartsCore.Measure.Margin");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_166_SourceGenChart_DrawMargin;
                xamlMember.Setter = set_166_SourceGenChart_DrawMargin;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.LegendPosition":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "LegendPosition", "LiveChartsCore.Measure.LegendPosition");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_167_SourceGenChart_LegendPosition;
                xamlMember.Setter = set_167_SourceGenChart_LegendPosition;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.TooltipPosition":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TooltipPosition", "LiveChartsCore.Measure.TooltipPosition");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_168_SourceGenChart_TooltipPosition;
                xamlMember.Setter = set_168_SourceGenChart_TooltipPosition;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.LegendTextPaint":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "LegendTextPaint", "LiveChartsCore.Painting.Paint");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_169_SourceGenChart_LegendTextPaint;
                xamlMember.Setter = set_169_SourceGenChart_LegendTextPaint;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.LegendBackgroundPaint":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "LegendBackgroundPaint", "LiveChartsCore.Painting.Paint");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_170_SourceGenChart_LegendBackgroundPaint;
                xamlMember.Setter = set_170_SourceGenChart_LegendBackgroundPaint;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.LegendTextSize":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "LegendTextSize", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_171_SourceGenChart_LegendTextSize;
                xamlMember.Setter = set_171_SourceGenChart_LegendTextSize;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.TooltipTextPaint":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TooltipTextPaint", "LiveChartsCore.Painting.Paint");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_172_SourceGenChart_TooltipTextPaint;
                xamlMember.Setter = set_172_SourceGenChart_TooltipTextPaint;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.TooltipBackgroundPaint":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TooltipBackgroundPaint", "LiveChartsCore.Painting.Paint");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_173_SourceGenChart_TooltipBackgroundPaint;
                xamlMember.Setter = set_173_SourceGenChart_TooltipBackgroundPaint;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.TooltipTextSize":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TooltipTextSize", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_174_SourceGenChart_TooltipTextSize;
                xamlMember.Setter = set_174_SourceGenChart_TooltipTextSize;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.SyncContext":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SyncContext", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_175_SourceGenChart_SyncContext;
                xamlMember.Setter = set_175_SourceGenChart_SyncContext;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.Title":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Title", "LiveChartsCore.Kernel.IChartElement");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_176_SourceGenChart_Title;
                xamlMember.Setter = set_176_SourceGenChart_Title;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.VisualElements":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "VisualElements", "System.Collections.Generic.IEnumerable`1<LiveChartsCore.Kernel.IChartElement>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_177_SourceGenChart_VisualElements;
                xamlMember.Setter = set_177_SourceGenChart_VisualElements;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.SeriesSource":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SeriesSource", "System.Collections.Generic.IEnumerable`1<Object>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_178_SourceGenChart_SeriesSource;
                xamlMember.Setter = set_178_SourceGenChart_SeriesSource;
                break;
            case "LiveChartsGeneratedCode.SourceGenChart.SeriesTemplate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SeriesTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_179_SourceGenChart_SeriesTemplate;
                xamlMember.Setter = set_179_SourceGenChart_SeriesTemplate;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.XAxes":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "XAxes", "System.Collections.Generic.IEnumerable`1<LiveChartsCore.Kernel.Sketches.ICartesianAxis>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_180_SourceGenCartesianChart_XAxes;
                xamlMember.Setter = set_180_SourceGenCartesianChart_XAxes;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.YAxes":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "YAxes", "System.Collections.Generic.IEnumerable`1<LiveChartsCore.Kernel.Sketches.ICartesianAxis>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_181_SourceGenCartesianChart_YAxes;
                xamlMember.Setter = set_181_SourceGenCartesianChart_YAxes;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.TooltipFindingStrategy":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TooltipFindingStrategy", "LiveChartsCore.Measure.TooltipFindingStrategy");
                xamlMember.Getter = get_182_SourceGenCartesianChart_TooltipFindingStrategy;
                xamlMember.Setter = set_182_SourceGenCartesianChart_TooltipFindingStrategy;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.MatchAxesScreenDataRatio":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "MatchAxesScreenDataRatio", "Boolean");
                xamlMember.Getter = get_183_SourceGenCartesianChart_MatchAxesScreenDataRatio;
                xamlMember.Setter = set_183_SourceGenCartesianChart_MatchAxesScreenDataRatio;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.ZoomMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ZoomMode", "LiveChartsCore.Measure.ZoomAndPanMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_184_SourceGenCartesianChart_ZoomMode;
                xamlMember.Setter = set_184_SourceGenCartesianChart_ZoomMode;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.ZoomingSpeed":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ZoomingSpeed", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_185_SourceGenCartesianChart_ZoomingSpeed;
                xamlMember.Setter = set_185_SourceGenCartesianChart_ZoomingSpeed;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.FindingStrategy":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "FindingStrategy", "LiveChartsCore.Measure.FindingStrategy");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_186_SourceGenCartesianChart_FindingStrategy;
                xamlMember.Setter = set_186_SourceGenCartesianChart_FindingStrategy;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.Sections":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Sections", "System.Collections.Generic.IEnumerable`1<LiveChartsCore.Kernel.IChartElement>");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_187_SourceGenCartesianChart_Sections;
                xamlMember.Setter = set_187_SourceGenCartesianChart_Sections;
                break;
            case "LiveChartsGeneratedCode.SourceGenCartesianChart.DrawMarginFrame":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("LiveChartsGeneratedCode.SourceGenCartesianChart"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "DrawMarginFrame", "LiveChartsCore.Kernel.IChartElement");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_188_SourceGenCartesianChart_DrawMarginFrame;
                xamlMember.Setter = set_188_SourceGenCartesianChart_DrawMarginFrame;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.IsActive":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsActive", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_189_ProgressRing_IsActive;
                xamlMember.Setter = set_189_ProgressRing_IsActive;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.IsIndeterminate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsIndeterminate", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_190_ProgressRing_IsIndeterminate;
                xamlMember.Setter = set_190_ProgressRing_IsIndeterminate;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Maximum":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Maximum", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_191_ProgressRing_Maximum;
                xamlMember.Setter = set_191_ProgressRing_Maximum;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Minimum":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Minimum", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_192_ProgressRing_Minimum;
                xamlMember.Setter = set_192_ProgressRing_Minimum;
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.TemplateSettings":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings");
                xamlMember.Getter = get_193_ProgressRing_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Value":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Value", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_194_ProgressRing_Value;
                xamlMember.Setter = set_194_ProgressRing_Value;
                break;
            case "IxlaNia.Pages.JournalPage.ViewModel":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Pages.JournalPage"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ViewModel", "IxlaNia.ViewModels.JournalViewModel");
                xamlMember.Getter = get_195_JournalPage_ViewModel;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.Value":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Value", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_196_NumberBox_Value;
                xamlMember.Setter = set_196_NumberBox_Value;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.Header":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Header", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_197_NumberBox_Header;
                xamlMember.Setter = set_197_NumberBox_Header;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.AcceptsExpression":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "AcceptsExpression", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_198_NumberBox_AcceptsExpression;
                xamlMember.Setter = set_198_NumberBox_AcceptsExpression;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.Description":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Description", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_199_NumberBox_Description;
                xamlMember.Setter = set_199_NumberBox_Description;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.HeaderTemplate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_200_NumberBox_HeaderTemplate;
                xamlMember.Setter = set_200_NumberBox_HeaderTemplate;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.IsWrapEnabled":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsWrapEnabled", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_201_NumberBox_IsWrapEnabled;
                xamlMember.Setter = set_201_NumberBox_IsWrapEnabled;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.LargeChange":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "LargeChange", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_202_NumberBox_LargeChange;
                xamlMember.Setter = set_202_NumberBox_LargeChange;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.Maximum":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Maximum", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_203_NumberBox_Maximum;
                xamlMember.Setter = set_203_NumberBox_Maximum;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.Minimum":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Minimum", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_204_NumberBox_Minimum;
                xamlMember.Setter = set_204_NumberBox_Minimum;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.NumberFormatter":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "NumberFormatter", "Windows.Globalization.NumberFormatting.INumberFormatter2");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_205_NumberBox_NumberFormatter;
                xamlMember.Setter = set_205_NumberBox_NumberFormatter;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.PlaceholderText":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PlaceholderText", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_206_NumberBox_PlaceholderText;
                xamlMember.Setter = set_206_NumberBox_PlaceholderText;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.PreventKeyboardDisplayOnProgrammaticFocus":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "PreventKeyboardDisplayOnProgrammaticFocus", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_207_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus;
                xamlMember.Setter = set_207_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.SelectionFlyout":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectionFlyout", "Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_208_NumberBox_SelectionFlyout;
                xamlMember.Setter = set_208_NumberBox_SelectionFlyout;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.SelectionHighlightColor":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SelectionHighlightColor", "Microsoft.UI.Xaml.Media.SolidColorBrush");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_209_NumberBox_SelectionHighlightColor;
                xamlMember.Setter = set_209_NumberBox_SelectionHighlightColor;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.SmallChange":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SmallChange", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_210_NumberBox_SmallChange;
                xamlMember.Setter = set_210_NumberBox_SmallChange;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.SpinButtonPlacementMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "SpinButtonPlacementMode", "Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_211_NumberBox_SpinButtonPlacementMode;
                xamlMember.Setter = set_211_NumberBox_SpinButtonPlacementMode;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.Text":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Text", "String");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_212_NumberBox_Text;
                xamlMember.Setter = set_212_NumberBox_Text;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.TextReadingOrder":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TextReadingOrder", "Microsoft.UI.Xaml.TextReadingOrder");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_213_NumberBox_TextReadingOrder;
                xamlMember.Setter = set_213_NumberBox_TextReadingOrder;
                break;
            case "Microsoft.UI.Xaml.Controls.NumberBox.ValidationMode":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NumberBox"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ValidationMode", "Microsoft.UI.Xaml.Controls.NumberBoxValidationMode");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_214_NumberBox_ValidationMode;
                xamlMember.Setter = set_214_NumberBox_ValidationMode;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.Header":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Header", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_215_Expander_Header;
                xamlMember.Setter = set_215_Expander_Header;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.ExpandDirection":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ExpandDirection", "Microsoft.UI.Xaml.Controls.ExpandDirection");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_216_Expander_ExpandDirection;
                xamlMember.Setter = set_216_Expander_ExpandDirection;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplate":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_217_Expander_HeaderTemplate;
                xamlMember.Setter = set_217_Expander_HeaderTemplate;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplateSelector":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HeaderTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_218_Expander_HeaderTemplateSelector;
                xamlMember.Setter = set_218_Expander_HeaderTemplateSelector;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.IsExpanded":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsExpanded", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_219_Expander_IsExpanded;
                xamlMember.Setter = set_219_Expander_IsExpanded;
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.TemplateSettings":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings");
                xamlMember.Getter = get_220_Expander_TemplateSettings;
                xamlMember.SetIsReadOnly();
                break;
            case "IxlaNia.Pages.SettingsPage.ViewModel":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("IxlaNia.Pages.SettingsPage"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "ViewModel", "SelriZo.App.ViewModels.SettingsViewModel");
                xamlMember.Getter = get_221_SettingsPage_ViewModel;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Children", "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                xamlMember.Getter = get_222_TreeViewNode_Children;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Content", "Object");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_223_TreeViewNode_Content;
                xamlMember.Setter = set_223_TreeViewNode_Content;
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Depth", "Int32");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_224_TreeViewNode_Depth;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HasChildren", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_225_TreeViewNode_HasChildren;
                xamlMember.SetIsReadOnly();
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "HasUnrealizedChildren", "Boolean");
                xamlMember.Getter = get_226_TreeViewNode_HasUnrealizedChildren;
                xamlMember.Setter = set_226_TreeViewNode_HasUnrealizedChildren;
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "IsExpanded", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_227_TreeViewNode_IsExpanded;
                xamlMember.Setter = set_227_TreeViewNode_IsExpanded;
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                _ = ((global::IxlaNia.IxlaNia_XamlTypeInfo.XamlUserType)this.GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                xamlMember = new global::IxlaNia.IxlaNia_XamlTypeInfo.XamlMember(this, "Parent", "Microsoft.UI.Xaml.Controls.TreeViewNode");
                xamlMember.Getter = get_228_TreeViewNode_Parent;
                xamlMember.SetIsReadOnly();
                break;
            }
            return xamlMember;
        }
    }
}
