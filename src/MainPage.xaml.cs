/*
 * Shows the shared message list and lets the user add, edit, delete, or send a message as SMS.
 * Tapping an item makes it CurrentMessage and opens the phone number chooser. When a number comes
 * back, an SMS compose task is shown with that number and the message text. Holding an item
 * records it as CurrentMessage with its index and clears AddNewMessage; the context menu's edit
 * and delete items then rely on those values. Adding sets AddNewMessage and a fresh
 * MessageDataType before opening the edit page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace SMSapp
{
    public partial class MainPage : PhoneApplicationPage
    {
        private string _displayName; //stores display name

        private string _mobileNumber; //stores mobile number

        private readonly PhoneNumberChooserTask _phoneNumberChooserTask; //picks the recipient

        // 构造函数
        public MainPage()
        {
            // Made with the page so the chooser's result is delivered to this page's handler.
            InitializeComponent();

            // 初始化手机号码选择器
            // Made with the page, so a pick still reaches the page that the phone makes again
            // after unloading the app.
            _phoneNumberChooserTask = new PhoneNumberChooserTask();
            _phoneNumberChooserTask.Completed += PhoneNumberChooserTaskCompleted;
        }

        /// <summary>
        /// The list is bound each time the page is shown, because activation replaces
        /// MessageDataCollection with a newly loaded one. Clearing the selection lets the same item
        /// be tapped again.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // 检索创建一个visble MessageDataType对象的集合实例
            App app = Application.Current as App;
            if (app == null)
            {
                return;
            }

            //为我们的应用程序设置上下文
            listBoxMessages.ItemsSource = app.MessageDataCollection;

            //清空所选项目
            listBoxMessages.SelectedItem = null;

            //继续基本匹配
            base.OnNavigatedTo(e);
        }

        // 新加载页面
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region 应用程序栏按钮和菜单事件

        //添加短信按钮事件
        private void AppBarAddClick(object sender, EventArgs e)
        {
            App app = Application.Current as App;
            if (app == null)
            {
                return;
            }

            //设置应用程序，添加新的信息
            app.AddNewMessage = true;

            //初始化新的MessageDataType
            app.CurrentMessage = new MessageDataType();

            //导航到编辑页面
            NavigationService.Navigate(new Uri("/EditMessagePage.xaml", UriKind.Relative));
        }

        //About App事件
        private void AppBarAboutAppClick(object sender, EventArgs e)
        {
            //导航到About页面
            NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }

        #endregion

        #region ListBox事件和操作

        //选择发送的信息事件
        private void ListBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            //如果所选项目为空什么也不做
            object selectedItem = listBoxMessages.SelectedItem;

            // Clearing SelectedItem in OnNavigatedTo also raises this event, with a null item,
            // which returns here.
            if (selectedItem == null)
            {
                return;
            }

            //检索选择的对象并设置为CurrentMessage
            MessageDataType itemData = selectedItem as MessageDataType;

            if (itemData == null)
            {
                return;
            }

            App app = Application.Current as App;
            if (app == null)
            {
                return;
            }

            // The chosen item is kept so SendTextMessage can read its text after the chooser
            // returns.
            app.CurrentMessage = itemData;

            //选择接收手机者
            ChooseMobileNumber();
        }

        //选择接收手机者
        private void ChooseMobileNumber()
        {
            // The chooser runs outside the page; its result arrives later in
            // PhoneNumberChooserTaskCompleted.
            _phoneNumberChooserTask.Show();
        }

        //手机号码选择器任务完成事件
        private void PhoneNumberChooserTaskCompleted(object sender, PhoneNumberResult e)
        {
            //设置并发送短信
            _mobileNumber = e.PhoneNumber;
            _displayName = e.DisplayName;

            //检查数值 
            if (string.IsNullOrEmpty(_mobileNumber))
            {
                // An empty number, such as when no contact was picked, sends nothing.
                return;
            }

            // The compose task opens the phone's messaging screen filled with the number and
            // CurrentMessage.Message; the user sends it from there.
            SendTextMessage();
        }

        //发送短信
        private void SendTextMessage()
        {
            //应用上下文
            App app = Application.Current as App;
            if (app == null)
            {
                return;
            }

            //设置短信组合任务
            SmsComposeTask composeSmsTask = new SmsComposeTask
                                                {
                                                    To = _mobileNumber,
                                                    Body = app.CurrentMessage.Message
                                                };

            //发送短信
            composeSmsTask.Show();
        }

        #endregion

        #region ContextMenu事件

        //长按列表项时记录当前项目，供上下文菜单使用
        private void ListItemHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // 结构FrameworkElement来关联当前上下文菜单到多个项目
            StackPanel stackPanel = sender as StackPanel;
            // Only a StackPanel sender whose DataContext is a MessageDataType is handled.
            if (stackPanel == null)
            {
                return;
            }

            MessageDataType messageData = stackPanel.DataContext as MessageDataType;
            if (messageData == null)
            {
                return;
            }

            App app = Application.Current as App;
            if (app == null)
            {
                return;
            }

            //拥有该项选择对象中的应用程序的上下文
            Guid selectedMessageId = messageData.Id;
            //确保集合中有数据
            if (app.MessageDataCollection.Count > 0)
            {
                //获得id和使用它填充app.CurrentMessage
                foreach (var messageItem in from messageItem in app.MessageDataCollection
                                            where messageItem.Id.Equals(selectedMessageId)
                                            select messageItem)
                {
                    //记录当前项目及其在集合中的下标
                    app.CurrentMessage = messageItem;
                    // The menu's edit item reuses these values, so the edit page treats the item
                    // as an existing message.
                    app.AddNewMessage = false;
                    // IndexOf finds the matched element itself; for example, the third item gives
                    // 2, which edit and delete later use.
                    app.UpdateMessageDataIndex = app.MessageDataCollection.IndexOf(messageItem);
                    // Stops at the first match, so if two items shared an Id the earlier one would
                    // be chosen.
                    break;
                }
            }
        }

        //编辑信息内容
        private void MenuItemEditClick(object sender, RoutedEventArgs e)
        {
            //导航到编辑页面
            NavigationService.Navigate(new Uri("/EditMessagePage.xaml", UriKind.Relative));
        }

        //删除信息内容
        private void MenuItemDeleteClick(object sender, RoutedEventArgs e)
        {
            //确定删除吗?
            MessageBoxResult result = MessageBox.Show("你确定?", "确定删除", MessageBoxButton.OKCancel);
            // Only Cancel returns; OK goes on to delete.
            if (result == MessageBoxResult.Cancel)
            {
                //取消时什么也不做
                return;
            }

            App app = Application.Current as App;
            if (app != null && app.CurrentMessage != null)
            {
                //清空当前选框
                app.CurrentMessage = null;

                //从集合中移除该下标的对象
                app.MessageDataCollection.RemoveAt(app.UpdateMessageDataIndex);
            }
        }

        #endregion
    }
}
