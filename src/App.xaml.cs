/*
 * Holds the message list and the state the pages pass to each other: the current message, whether
 * it is new, and its index in the list. On launch and activation the list is read from isolated
 * storage through Messages.Load. On deactivation and closing it is copied back into Messages and
 * saved. Deactivation also puts the current message, the add flag and the index into the phone's
 * State, and activation reads them back. Pages reach all of this through Application.Current, and
 * the root frame is made once and becomes the root visual after its first navigation.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;

namespace SMSapp
{
    public partial class App : Application
    {
        /// <summary>
        /// Replaced by the loaded instance on launch and activation, and MessageDataCollection is
        /// then pointed at that instance's collection, so both refer to one list until saving
        /// copies it back.
        /// </summary>
        public Messages Messages = new Messages();

        /// <summary>
        /// 访问手机应用程序的根框架
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// 公共收藏的MessageDataType对象
        /// </summary>
        public ObservableCollection<MessageDataType> MessageDataCollection { get; set; } 

        /// <summary>
        /// 一个表示是否添加一个MessageDataType
        /// </summary>
        public bool AddNewMessage { get; set; }

        /// <summary>
        /// 存储或删除时，用于更新对象的Index
        /// </summary>
        public int UpdateMessageDataIndex { get; set; }

        /// <summary>
        /// 当前的MessageDataType对象
        /// </summary>
        public MessageDataType CurrentMessage { get; set; } 

        /// <summary>
        /// 构造函数
        /// </summary>
        public App()
        {
            // 全局处理未处理的异常:
            UnhandledException += Application_UnhandledException;

            // 标准的Silverlight初始化
            InitializeComponent();

            // 特定于手机的初始化
            InitializePhoneApplication();

            // 在调试模式显示图形分析信息.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 调试跟踪计数器将显示当前的帧速率
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // 不允许在调试时锁定应用程序
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // 当应用程序启动时执行 (例如来自启动菜单或进程恢复). 
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // When no file is stored yet, Load returns a new Messages whose collection is empty.
            Messages = Messages.Load();
            MessageDataCollection = Messages.MessageCollection;
        }

        // 当应用程序变得活跃时执行 (例如，从堆栈中恢复). 
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            Messages = Messages.Load();
            MessageDataCollection = Messages.MessageCollection;
            // The phone may have unloaded the app, so what the pages were working on comes back
            // from State.
            CurrentMessage = PhoneApplicationService.Current.State["CurrentMessage"] as MessageDataType;
            // The casts need State to hold these keys with a bool and an int, as
            // Application_Deactivated writes them.
            AddNewMessage = (bool)PhoneApplicationService.Current.State["AddNewMessage"];
            UpdateMessageDataIndex = (int)PhoneApplicationService.Current.State["UpdateMessageDataIndex"];
        }

        // 当应用程序变成不活跃时执行. 此时应用程序仍运行
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Copied back first because the pages add to and remove from MessageDataCollection,
            // while Save serializes Messages.MessageCollection.
            Messages.MessageCollection = MessageDataCollection;
            Messages.Save();
            // Kept for activation, as the phone may unload the app while it is away.
            PhoneApplicationService.Current.State["CurrentMessage"] = CurrentMessage;
            PhoneApplicationService.Current.State["AddNewMessage"] = AddNewMessage;
            PhoneApplicationService.Current.State["UpdateMessageDataIndex"] = UpdateMessageDataIndex;
        }

        // 当应用程序关闭时执行 (例如用户点击了返回). 这个事件不会发生在如果应用程序已停用.
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            Messages.MessageCollection = MessageDataCollection;
            Messages.Save();
        }

        // 导航到失败的页面
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Without an attached debugger nothing is done here.
            if (Debugger.IsAttached)
            {
                // 导航失败; 突出.
                Debugger.Break();
            }
        }

        // 全局处理未处理的异常.
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // 出现未处理的异常; 中断进入调试器。
                Debugger.Break();
            }
        }

        #region 手机应用程序初始化

        // 当被激活时，避免重复初始化手机应用程序
        private bool phoneApplicationInitialized = false;

        // 不要在这个方法添加额外的代码
        private void InitializePhoneApplication()
        {
            // Activation can run construction paths again; this flag makes the frame and its
            // handlers get set up once.
            if (phoneApplicationInitialized)
                return;

            // 创建框架，却并不设置为RootVisual；这允许屏幕进行测试。
            RootFrame = new PhoneApplicationFrame();
            // The frame becomes RootVisual only after its first navigation, in
            // CompleteInitializePhoneApplication, which then removes itself from Navigated.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 处理导航失败
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 确保只初始化了一次
            phoneApplicationInitialized = true;
        }

        // 不要在这个方法添加额外的代码
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 设置根视觉允许应用程序进行渲染.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 删除时间处理程序。
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
