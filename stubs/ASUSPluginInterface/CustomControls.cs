// Stand-in for the MyASUS host's custom controls that CyvaNex's page places: each shows what it is given.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ASUSPluginInterface.CustomControls.WarningBar
{
    public class WarningBar : UserControl
    {
        private readonly TextBlock text = new TextBlock { Background = Brushes.Gold };

        public WarningBar()
        {
            Content = text;
        }

        public string WarningBarString
        {
            get { return text.Text; }
            set { text.Text = value; }
        }
    }
}

namespace ASUSPluginInterface.CustomControls.BackgroundPattern
{
    public class BackgroundPattern : UserControl
    {
        private readonly Border rightPattern = new Border { Width = 160, HorizontalAlignment = HorizontalAlignment.Right, Background = Brushes.LightGray };

        public BackgroundPattern()
        {
            Content = rightPattern;
        }

        public Visibility RightPatternImageVisibility
        {
            get { return rightPattern.Visibility; }
            set { rightPattern.Visibility = value; }
        }
    }
}

namespace ASUSPluginInterface.CustomControls.IconField
{
    public class IconField : UserControl
    {
        private readonly Border leftPattern = new Border { Width = 16, Background = Brushes.LightGray };
        private readonly Image icon = new Image { Width = 40, Height = 40 };
        private readonly TextBlock title = new TextBlock { FontSize = 20, VerticalAlignment = VerticalAlignment.Center };

        public IconField()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Height = 56, VerticalAlignment = VerticalAlignment.Top };
            panel.Children.Add(leftPattern);
            panel.Children.Add(icon);
            panel.Children.Add(title);
            Content = panel;
        }

        public ImageSource IconImgSource
        {
            get { return icon.Source; }
            set { icon.Source = value; }
        }

        public string IconFieldTitleName
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        public Visibility IconImgVisibility
        {
            get { return icon.Visibility; }
            set { icon.Visibility = value; }
        }

        public Visibility LeftPatternImgVisibility
        {
            get { return leftPattern.Visibility; }
            set { leftPattern.Visibility = value; }
        }
    }
}

namespace ASUSPluginInterface.CustomControls.QuickTips
{
    public class QuickTips : UserControl
    {
        private readonly TextBlock title = new TextBlock { FontWeight = FontWeights.Bold };
        private readonly TextBlock description = new TextBlock { TextWrapping = TextWrapping.Wrap, MaxWidth = 240 };
        private readonly Button acceptButton = new Button { HorizontalAlignment = HorizontalAlignment.Right };

        public event RoutedEventHandler AcceptButton_Click;

        public QuickTips()
        {
            acceptButton.Click += (sender, e) => AcceptButton_Click?.Invoke(this, e);
            StackPanel panel = new StackPanel { Background = Brushes.White };
            panel.Children.Add(title);
            panel.Children.Add(description);
            panel.Children.Add(acceptButton);
            Content = panel;
        }

        public string Title
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        public string Description
        {
            get { return description.Text; }
            set { description.Text = value; }
        }

        public string AcceptBtnText
        {
            get { return (string)acceptButton.Content; }
            set { acceptButton.Content = value; }
        }
    }
}
