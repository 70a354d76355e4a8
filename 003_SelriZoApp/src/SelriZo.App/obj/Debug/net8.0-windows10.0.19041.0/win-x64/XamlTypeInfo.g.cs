namespace IxlaNia.IxlaNia_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2605")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class XamlTypeInfoProvider
    {
        private string[] _typeNameTable = null;
        private global::System.Type[] _typeTable = null;

        private global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders = null;

        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            lock (_xamlTypeCacheByType)
            {
              if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
              {
                return xamlType;
              }
              int typeIndex = LookupTypeIndexByType(type);

              if (typeIndex != -1)
              {
                xamlType = CreateXamlType(typeIndex);
              }

              var userType = xamlType as XamlUserType;
              if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
              {
                 global::Microsoft.UI.Xaml.Markup.IXamlType foundXamlType = CheckOtherMetadataProvidersForType(type);
                if (foundXamlType != null)
                {
                  if (foundXamlType.IsConstructible || xamlType == null)
                  {
                    xamlType = foundXamlType;
                  }
                }
              }

              if (xamlType != null)
              {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
              }
            }
            return xamlType;
        }

        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
              return null;
            }

            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            lock (_xamlTypeCacheByType)
            {
              if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
              {
                return xamlType;
              }
              int typeIndex = LookupTypeIndexByName(typeName);
              if (typeIndex != -1)
              {
                xamlType = CreateXamlType(typeIndex);
              }

              var userType = xamlType as XamlUserType;
              if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
              {
                 global::Microsoft.UI.Xaml.Markup.IXamlType foundXamlType = CheckOtherMetadataProvidersForName(typeName);
                if (foundXamlType != null)
                {
                  if (foundXamlType.IsConstructible || xamlType == null)
                  {
                    xamlType = foundXamlType;
                  }
                }
              }
              if (xamlType != null)
              {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
              }
            }

            return xamlType;
        }

        public global::Microsoft.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if(string.IsNullOrEmpty(longMemberName))
            {
              return null;
            }

            global::Microsoft.UI.Xaml.Markup.IXamlMember xamlMember;
            lock (_xamlMembers)
            {
              if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
              {
                return xamlMember;
              }
              xamlMember = CreateXamlMember(longMemberName);
              if (xamlMember != null)
              {
                _xamlMembers.Add(longMemberName, xamlMember);
              }
            }
            return xamlMember;
        }
        
        private void InitTypeTables()
        {
            _typeNameTable = new string[129];
            _typeNameTable[0] = "Microsoft.UI.Xaml.Controls.XamlControlsResources";
            _typeNameTable[1] = "Microsoft.UI.Xaml.ResourceDictionary";
            _typeNameTable[2] = "Object";
            _typeNameTable[3] = "Boolean";
            _typeNameTable[4] = "Microsoft.UI.Xaml.Media.MicaBackdrop";
            _typeNameTable[5] = "Microsoft.UI.Xaml.Media.SystemBackdrop";
            _typeNameTable[6] = "Microsoft.UI.Composition.SystemBackdrops.MicaKind";
            _typeNameTable[7] = "System.Enum";
            _typeNameTable[8] = "System.ValueType";
            _typeNameTable[9] = "Microsoft.UI.Xaml.Controls.NavigationView";
            _typeNameTable[10] = "Microsoft.UI.Xaml.Controls.ContentControl";
            _typeNameTable[11] = "Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible";
            _typeNameTable[12] = "Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode";
            _typeNameTable[13] = "Double";
            _typeNameTable[14] = "System.Collections.Generic.IList`1<Object>";
            _typeNameTable[15] = "Microsoft.UI.Xaml.Controls.AutoSuggestBox";
            _typeNameTable[16] = "Microsoft.UI.Xaml.UIElement";
            _typeNameTable[17] = "Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode";
            _typeNameTable[18] = "Microsoft.UI.Xaml.DataTemplate";
            _typeNameTable[19] = "Microsoft.UI.Xaml.Style";
            _typeNameTable[20] = "Microsoft.UI.Xaml.Controls.StyleSelector";
            _typeNameTable[21] = "Microsoft.UI.Xaml.Controls.DataTemplateSelector";
            _typeNameTable[22] = "Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode";
            _typeNameTable[23] = "String";
            _typeNameTable[24] = "Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus";
            _typeNameTable[25] = "Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled";
            _typeNameTable[26] = "Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings";
            _typeNameTable[27] = "Microsoft.UI.Xaml.DependencyObject";
            _typeNameTable[28] = "Microsoft.UI.Xaml.Controls.NavigationViewItem";
            _typeNameTable[29] = "Microsoft.UI.Xaml.Controls.NavigationViewItemBase";
            _typeNameTable[30] = "Microsoft.UI.Xaml.Controls.IconElement";
            _typeNameTable[31] = "Microsoft.UI.Xaml.Controls.InfoBadge";
            _typeNameTable[32] = "Microsoft.UI.Xaml.Controls.Control";
            _typeNameTable[33] = "IxlaNia.MainWindow";
            _typeNameTable[34] = "Microsoft.UI.Xaml.Window";
            _typeNameTable[35] = "IxlaNia.Pages.AboutPage";
            _typeNameTable[36] = "Microsoft.UI.Xaml.Controls.Page";
            _typeNameTable[37] = "Microsoft.UI.Xaml.Controls.UserControl";
            _typeNameTable[38] = "SelriZo.App.ViewModels.LogsViewModel";
            _typeNameTable[39] = "CommunityToolkit.Mvvm.ComponentModel.ObservableObject";
            _typeNameTable[40] = "Microsoft.UI.Xaml.Controls.InfoBar";
            _typeNameTable[41] = "Microsoft.UI.Xaml.Controls.InfoBarSeverity";
            _typeNameTable[42] = "Microsoft.UI.Xaml.Controls.Primitives.ButtonBase";
            _typeNameTable[43] = "System.Windows.Input.ICommand";
            _typeNameTable[44] = "Microsoft.UI.Xaml.Controls.IconSource";
            _typeNameTable[45] = "Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings";
            _typeNameTable[46] = "IxlaNia.Pages.HelpPage";
            _typeNameTable[47] = "IxlaNia.Converters.PnlToBrushConverter";
            _typeNameTable[48] = "IxlaNia.Converters.BoolToOpacityConverter";
            _typeNameTable[49] = "IxlaNia.Converters.PlatformToBrushConverter";
            _typeNameTable[50] = "IxlaNia.Converters.DelayToBrushConverter";
            _typeNameTable[51] = "IxlaNia.Converters.StateToBrushConverter";
            _typeNameTable[52] = "IxlaNia.Pages.HistoryPage";
            _typeNameTable[53] = "IxlaNia.ViewModels.HistoryViewModel";
            _typeNameTable[54] = "IxlaNia.Pages.HomePage";
            _typeNameTable[55] = "SelriZo.App.ViewModels.DashboardViewModel";
            _typeNameTable[56] = "CommunityToolkit.WinUI.UI.Controls.DataGrid";
            _typeNameTable[57] = "System.Collections.IEnumerable";
            _typeNameTable[58] = "CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility";
            _typeNameTable[59] = "CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility";
            _typeNameTable[60] = "CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode";
            _typeNameTable[61] = "Microsoft.UI.Xaml.Controls.ScrollBarVisibility";
            _typeNameTable[62] = "System.Collections.ObjectModel.ObservableCollection`1<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>";
            _typeNameTable[63] = "System.Collections.ObjectModel.Collection`1<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>";
            _typeNameTable[64] = "CommunityToolkit.WinUI.UI.Controls.DataGridColumn";
            _typeNameTable[65] = "Microsoft.UI.Xaml.Data.Binding";
            _typeNameTable[66] = "Int32";
            _typeNameTable[67] = "System.Nullable`1<CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection>";
            _typeNameTable[68] = "CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection";
            _typeNameTable[69] = "Microsoft.UI.Xaml.Visibility";
            _typeNameTable[70] = "CommunityToolkit.WinUI.UI.Controls.DataGridLength";
            _typeNameTable[71] = "Microsoft.UI.Xaml.Media.Brush";
            _typeNameTable[72] = "CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode";
            _typeNameTable[73] = "Microsoft.UI.Xaml.Controls.IncrementalLoadingTrigger";
            _typeNameTable[74] = "CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode";
            _typeNameTable[75] = "System.Collections.ObjectModel.ObservableCollection`1<Microsoft.UI.Xaml.Style>";
            _typeNameTable[76] = "System.Collections.ObjectModel.Collection`1<Microsoft.UI.Xaml.Style>";
            _typeNameTable[77] = "System.Collections.IList";
            _typeNameTable[78] = "CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn";
            _typeNameTable[79] = "CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn";
            _typeNameTable[80] = "Microsoft.UI.Xaml.Media.FontFamily";
            _typeNameTable[81] = "Windows.UI.Text.FontStyle";
            _typeNameTable[82] = "Windows.UI.Text.FontWeight";
            _typeNameTable[83] = "LiveChartsCore.SkiaSharpView.WinUI.PieChart";
            _typeNameTable[84] = "LiveChartsGeneratedCode.SourceGenPieChart";
            _typeNameTable[85] = "LiveChartsGeneratedCode.SourceGenChart";
            _typeNameTable[86] = "System.Collections.Generic.IEnumerable`1<LiveChartsCore.ISeries>";
            _typeNameTable[87] = "LiveChartsCore.Motion.CoreMotionCanvas";
            _typeNameTable[88] = "LiveChartsCore.Chart";
            _typeNameTable[89] = "LiveChartsCore.Kernel.Sketches.IChartTooltip";
            _typeNameTable[90] = "LiveChartsCore.Kernel.Sketches.IChartLegend";
            _typeNameTable[91] = "LiveChartsCore.Themes.Theme";
            _typeNameTable[92] = "TimeSpan";
            _typeNameTable[93] = "System.Func`2<Single, Single>";
            _typeNameTable[94] = "System.MulticastDelegate";
            _typeNameTable[95] = "System.Delegate";
            _typeNameTable[96] = "LiveChartsCore.Measure.Margin";
            _typeNameTable[97] = "LiveChartsCore.Measure.LegendPosition";
            _typeNameTable[98] = "LiveChartsCore.Measure.TooltipPosition";
            _typeNameTable[99] = "LiveChartsCore.Painting.Paint";
            _typeNameTable[100] = "LiveChartsCore.Drawing.Animatable";
            _typeNameTable[101] = "LiveChartsCore.Kernel.IChartElement";
            _typeNameTable[102] = "System.Collections.Generic.IEnumerable`1<LiveChartsCore.Kernel.IChartElement>";
            _typeNameTable[103] = "System.Collections.Generic.IEnumerable`1<Object>";
            _typeNameTable[104] = "LiveChartsCore.SkiaSharpView.WinUI.CartesianChart";
            _typeNameTable[105] = "LiveChartsGeneratedCode.SourceGenCartesianChart";
            _typeNameTable[106] = "System.Collections.Generic.IEnumerable`1<LiveChartsCore.Kernel.Sketches.ICartesianAxis>";
            _typeNameTable[107] = "LiveChartsCore.Measure.TooltipFindingStrategy";
            _typeNameTable[108] = "LiveChartsCore.Measure.ZoomAndPanMode";
            _typeNameTable[109] = "LiveChartsCore.Measure.FindingStrategy";
            _typeNameTable[110] = "Microsoft.UI.Xaml.Controls.ProgressRing";
            _typeNameTable[111] = "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings";
            _typeNameTable[112] = "IxlaNia.Pages.JournalPage";
            _typeNameTable[113] = "IxlaNia.ViewModels.JournalViewModel";
            _typeNameTable[114] = "Microsoft.UI.Xaml.Controls.Button";
            _typeNameTable[115] = "Microsoft.UI.Xaml.Controls.NumberBox";
            _typeNameTable[116] = "Windows.Globalization.NumberFormatting.INumberFormatter2";
            _typeNameTable[117] = "Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase";
            _typeNameTable[118] = "Microsoft.UI.Xaml.Media.SolidColorBrush";
            _typeNameTable[119] = "Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode";
            _typeNameTable[120] = "Microsoft.UI.Xaml.TextReadingOrder";
            _typeNameTable[121] = "Microsoft.UI.Xaml.Controls.NumberBoxValidationMode";
            _typeNameTable[122] = "Microsoft.UI.Xaml.Controls.Expander";
            _typeNameTable[123] = "Microsoft.UI.Xaml.Controls.ExpandDirection";
            _typeNameTable[124] = "Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings";
            _typeNameTable[125] = "IxlaNia.Pages.SettingsPage";
            _typeNameTable[126] = "SelriZo.App.ViewModels.SettingsViewModel";
            _typeNameTable[127] = "Microsoft.UI.Xaml.Controls.TreeViewNode";
            _typeNameTable[128] = "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>";
            _typeTable = new global::System.Type[129];
            _typeTable[0] = typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources);
            _typeTable[1] = typeof(global::Microsoft.UI.Xaml.ResourceDictionary);
            _typeTable[2] = typeof(global::System.Object);
            _typeTable[3] = typeof(global::System.Boolean);
            _typeTable[4] = typeof(global::Microsoft.UI.Xaml.Media.MicaBackdrop);
            _typeTable[5] = typeof(global::Microsoft.UI.Xaml.Media.SystemBackdrop);
            _typeTable[6] = typeof(global::Microsoft.UI.Composition.SystemBackdrops.MicaKind);
            _typeTable[7] = typeof(global::System.Enum);
            _typeTable[8] = typeof(global::System.ValueType);
            _typeTable[9] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationView);
            _typeTable[10] = typeof(global::Microsoft.UI.Xaml.Controls.ContentControl);
            _typeTable[11] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible);
            _typeTable[12] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode);
            _typeTable[13] = typeof(global::System.Double);
            _typeTable[14] = typeof(global::System.Collections.Generic.IList<object>);
            _typeTable[15] = typeof(global::Microsoft.UI.Xaml.Controls.AutoSuggestBox);
            _typeTable[16] = typeof(global::Microsoft.UI.Xaml.UIElement);
            _typeTable[17] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode);
            _typeTable[18] = typeof(global::Microsoft.UI.Xaml.DataTemplate);
            _typeTable[19] = typeof(global::Microsoft.UI.Xaml.Style);
            _typeTable[20] = typeof(global::Microsoft.UI.Xaml.Controls.StyleSelector);
            _typeTable[21] = typeof(global::Microsoft.UI.Xaml.Controls.DataTemplateSelector);
            _typeTable[22] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode);
            _typeTable[23] = typeof(global::System.String);
            _typeTable[24] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus);
            _typeTable[25] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled);
            _typeTable[26] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings);
            _typeTable[27] = typeof(global::Microsoft.UI.Xaml.DependencyObject);
            _typeTable[28] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem);
            _typeTable[29] = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemBase);
            _typeTable[30] = typeof(global::Microsoft.UI.Xaml.Controls.IconElement);
            _typeTable[31] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBadge);
            _typeTable[32] = typeof(global::Microsoft.UI.Xaml.Controls.Control);
            _typeTable[33] = typeof(global::IxlaNia.MainWindow);
            _typeTable[34] = typeof(global::Microsoft.UI.Xaml.Window);
            _typeTable[35] = typeof(global::IxlaNia.Pages.AboutPage);
            _typeTable[36] = typeof(global::Microsoft.UI.Xaml.Controls.Page);
            _typeTable[37] = typeof(global::Microsoft.UI.Xaml.Controls.UserControl);
            _typeTable[38] = typeof(global::SelriZo.App.ViewModels.LogsViewModel);
            _typeTable[39] = typeof(global::CommunityToolkit.Mvvm.ComponentModel.ObservableObject);
            _typeTable[40] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBar);
            _typeTable[41] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBarSeverity);
            _typeTable[42] = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase);
            _typeTable[43] = typeof(global::System.Windows.Input.ICommand);
            _typeTable[44] = typeof(global::Microsoft.UI.Xaml.Controls.IconSource);
            _typeTable[45] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings);
            _typeTable[46] = typeof(global::IxlaNia.Pages.HelpPage);
            _typeTable[47] = typeof(global::IxlaNia.Converters.PnlToBrushConverter);
            _typeTable[48] = typeof(global::IxlaNia.Converters.BoolToOpacityConverter);
            _typeTable[49] = typeof(global::IxlaNia.Converters.PlatformToBrushConverter);
            _typeTable[50] = typeof(global::IxlaNia.Converters.DelayToBrushConverter);
            _typeTable[51] = typeof(global::IxlaNia.Converters.StateToBrushConverter);
            _typeTable[52] = typeof(global::IxlaNia.Pages.HistoryPage);
            _typeTable[53] = typeof(global::IxlaNia.ViewModels.HistoryViewModel);
            _typeTable[54] = typeof(global::IxlaNia.Pages.HomePage);
            _typeTable[55] = typeof(global::SelriZo.App.ViewModels.DashboardViewModel);
            _typeTable[56] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGrid);
            _typeTable[57] = typeof(global::System.Collections.IEnumerable);
            _typeTable[58] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridGridLinesVisibility);
            _typeTable[59] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridHeadersVisibility);
            _typeTable[60] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridSelectionMode);
            _typeTable[61] = typeof(global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility);
            _typeTable[62] = typeof(global::System.Collections.ObjectModel.ObservableCollection<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>);
            _typeTable[63] = typeof(global::System.Collections.ObjectModel.Collection<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>);
            _typeTable[64] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridColumn);
            _typeTable[65] = typeof(global::Microsoft.UI.Xaml.Data.Binding);
            _typeTable[66] = typeof(global::System.Int32);
            _typeTable[67] = typeof(global::System.Nullable<global::CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection>);
            _typeTable[68] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridSortDirection);
            _typeTable[69] = typeof(global::Microsoft.UI.Xaml.Visibility);
            _typeTable[70] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridLength);
            _typeTable[71] = typeof(global::Microsoft.UI.Xaml.Media.Brush);
            _typeTable[72] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridClipboardCopyMode);
            _typeTable[73] = typeof(global::Microsoft.UI.Xaml.Controls.IncrementalLoadingTrigger);
            _typeTable[74] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridRowDetailsVisibilityMode);
            _typeTable[75] = typeof(global::System.Collections.ObjectModel.ObservableCollection<Microsoft.UI.Xaml.Style>);
            _typeTable[76] = typeof(global::System.Collections.ObjectModel.Collection<Microsoft.UI.Xaml.Style>);
            _typeTable[77] = typeof(global::System.Collections.IList);
            _typeTable[78] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn);
            _typeTable[79] = typeof(global::CommunityToolkit.WinUI.UI.Controls.DataGridBoundColumn);
            _typeTable[80] = typeof(global::Microsoft.UI.Xaml.Media.FontFamily);
            _typeTable[81] = typeof(global::Windows.UI.Text.FontStyle);
            _typeTable[82] = typeof(global::Windows.UI.Text.FontWeight);
            _typeTable[83] = typeof(global::LiveChartsCore.SkiaSharpView.WinUI.PieChart);
            _typeTable[84] = typeof(global::LiveChartsGeneratedCode.SourceGenPieChart);
            _typeTable[85] = typeof(global::LiveChartsGeneratedCode.SourceGenChart);
            _typeTable[86] = typeof(global::System.Collections.Generic.IEnumerable<LiveChartsCore.ISeries>);
            _typeTable[87] = typeof(global::LiveChartsCore.Motion.CoreMotionCanvas);
            _typeTable[88] = typeof(global::LiveChartsCore.Chart);
            _typeTable[89] = typeof(global::LiveChartsCore.Kernel.Sketches.IChartTooltip);
            _typeTable[90] = typeof(global::LiveChartsCore.Kernel.Sketches.IChartLegend);
            _typeTable[91] = typeof(global::LiveChartsCore.Themes.Theme);
            _typeTable[92] = typeof(global::System.TimeSpan);
            _typeTable[93] = typeof(global::System.Func<System.Single, System.Single>);
            _typeTable[94] = typeof(global::System.MulticastDelegate);
            _typeTable[95] = typeof(global::System.Delegate);
            _typeTable[96] = typeof(global::LiveChartsCore.Measure.Margin);
            _typeTable[97] = typeof(global::LiveChartsCore.Measure.LegendPosition);
            _typeTable[98] = typeof(global::LiveChartsCore.Measure.TooltipPosition);
            _typeTable[99] = typeof(global::LiveChartsCore.Painting.Paint);
            _typeTable[100] = typeof(global::LiveChartsCore.Drawing.Animatable);
            _typeTable[101] = typeof(global::LiveChartsCore.Kernel.IChartElement);
            _typeTable[102] = typeof(global::System.Collections.Generic.IEnumerable<LiveChartsCore.Kernel.IChartElement>);
            _typeTable[103] = typeof(global::System.Collections.Generic.IEnumerable<object>);
            _typeTable[104] = typeof(global::LiveChartsCore.SkiaSharpView.WinUI.CartesianChart);
            _typeTable[105] = typeof(global::LiveChartsGeneratedCode.SourceGenCartesianChart);
            _typeTable[106] = typeof(global::System.Collections.Generic.IEnumerable<LiveChartsCore.Kernel.Sketches.ICartesianAxis>);
            _typeTable[107] = typeof(global::LiveChartsCore.Measure.TooltipFindingStrategy);
            _typeTable[108] = typeof(global::LiveChartsCore.Measure.ZoomAndPanMode);
            _typeTable[109] = typeof(global::LiveChartsCore.Measure.FindingStrategy);
            _typeTable[110] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing);
            _typeTable[111] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings);
            _typeTable[112] = typeof(global::IxlaNia.Pages.JournalPage);
            _typeTable[113] = typeof(global::IxlaNia.ViewModels.JournalViewModel);
            _typeTable[114] = typeof(global::Microsoft.UI.Xaml.Controls.Button);
            _typeTable[115] = typeof(global::Microsoft.UI.Xaml.Controls.NumberBox);
            _typeTable[116] = typeof(global::Windows.Globalization.NumberFormatting.INumberFormatter2);
            _typeTable[117] = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase);
            _typeTable[118] = typeof(global::Microsoft.UI.Xaml.Media.SolidColorBrush);
            _typeTable[119] = typeof(global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode);
            _typeTable[120] = typeof(global::Microsoft.UI.Xaml.TextReadingOrder);
            _typeTable[121] = typeof(global::Microsoft.UI.Xaml.Controls.NumberBoxValidationMode);
            _typeTable[122] = typeof(global::Microsoft.UI.Xaml.Controls.Expander);
            _typeTable[123] = typeof(global::Microsoft.UI.Xaml.Controls.ExpandDirection);
            _typeTable[124] = typeof(global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings);
            _typeTable[125] = typeof(global::IxlaNia.Pages.SettingsPage);
            _typeTable[126] = typeof(global::SelriZo.App.ViewModels.SettingsViewModel);
            _typeTable[127] = typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode);
            _typeTable[128] = typeof(global::System.Collections.Generic.IList<Microsoft.UI.Xaml.Controls.TreeViewNode>);
        }

        private int LookupTypeIndexByName(string typeName)
        {
            if(_typeNameTable==null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; ++i)
            {
                if(0 == string.CompareOrdinal(_typeNameTable[i],typeName))
                {
                    return i;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(System.Type type)
        {
            if(_typeTable==null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeTable.Length; ++i)
            {
                if(type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        private object Activate_0_XamlControlsResources() { return new global::Microsoft.UI.Xaml.Controls.XamlControlsResources(); }
        private object Activate_4_MicaBackdrop() { return new global::Microsoft.UI.Xaml.Media.MicaBackdrop(); }
        private object Activate_9_NavigationView() { return new global::Microsoft.UI.Xaml.Controls.NavigationView(); }
        private object Activate_26_NavigationViewTemplateSettings() { return new global::Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings(); }
        private object Activate_28_NavigationViewItem() { return new global::Microsoft.UI.Xaml.Controls.NavigationViewItem(); }
        private object Activate_31_InfoBadge() { return new global::Microsoft.UI.Xaml.Controls.InfoBadge(); }
        private object Activate_33_MainWindow() { return new global::IxlaNia.MainWindow(); }
        private object Activate_35_AboutPage() { return new global::IxlaNia.Pages.AboutPage(); }
        private object Activate_38_LogsViewModel() { return new global::SelriZo.App.ViewModels.LogsViewModel(); }
        private object Activate_40_InfoBar() { return new global::Microsoft.UI.Xaml.Controls.InfoBar(); }
        private object Activate_45_InfoBarTemplateSettings() { return new global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings(); }
        private object Activate_46_HelpPage() { return new global::IxlaNia.Pages.HelpPage(); }
        private object Activate_47_PnlToBrushConverter() { return new global::IxlaNia.Converters.PnlToBrushConverter(); }
        private object Activate_48_BoolToOpacityConverter() { return new global::IxlaNia.Converters.BoolToOpacityConverter(); }
        private object Activate_49_PlatformToBrushConverter() { return new global::IxlaNia.Converters.PlatformToBrushConverter(); }
        private object Activate_50_DelayToBrushConverter() { return new global::IxlaNia.Converters.DelayToBrushConverter(); }
        private object Activate_51_StateToBrushConverter() { return new global::IxlaNia.Converters.StateToBrushConverter(); }
        private object Activate_52_HistoryPage() { return new global::IxlaNia.Pages.HistoryPage(); }
        private object Activate_53_HistoryViewModel() { return new global::IxlaNia.ViewModels.HistoryViewModel(); }
        private object Activate_54_HomePage() { return new global::IxlaNia.Pages.HomePage(); }
        private object Activate_55_DashboardViewModel() { return new global::SelriZo.App.ViewModels.DashboardViewModel(); }
        private object Activate_56_DataGrid() { return new global::CommunityToolkit.WinUI.UI.Controls.DataGrid(); }
        private object Activate_62_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>(); }
        private object Activate_63_Collection() { return new global::System.Collections.ObjectModel.Collection<CommunityToolkit.WinUI.UI.Controls.DataGridColumn>(); }
        private object Activate_75_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<Microsoft.UI.Xaml.Style>(); }
        private object Activate_76_Collection() { return new global::System.Collections.ObjectModel.Collection<Microsoft.UI.Xaml.Style>(); }
        private object Activate_78_DataGridTextColumn() { return new global::CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn(); }
        private object Activate_83_PieChart() { return new global::LiveChartsCore.SkiaSharpView.WinUI.PieChart(); }
        private object Activate_84_SourceGenPieChart() { return new global::LiveChartsGeneratedCode.SourceGenPieChart(); }
        private object Activate_87_CoreMotionCanvas() { return new global::LiveChartsCore.Motion.CoreMotionCanvas(); }
        private object Activate_91_Theme() { return new global::LiveChartsCore.Themes.Theme(); }
        private object Activate_96_Margin() { return new global::LiveChartsCore.Measure.Margin(); }
    }
}
