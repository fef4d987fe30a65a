/*
 * Edits the app's CurrentMessage. When the page loads it fills the two text boxes, unless a new
 * message is being added. On the save button or the back key it writes the box text back. A new
 * message gets a fresh Guid, is appended to the shared collection, and has its index stored. An
 * existing one is written back at the UpdateMessageDataIndex that the main page set. Nothing is
 * written until the manipulation handler sets _dataWasEdited. Cancel drops a new message by
 * clearing CurrentMessage.
 */
using System; 
using System.Windows; 
using System.Windows.Controls; 
using System.Windows.Input; 
using Microsoft.Phone.Controls; 

namespace SMSapp
{
    public partial class EditMessagePage : PhoneApplicationPage
    {
        /// <summary>
        /// Set only in TextBoxManipulationStarted and never reset, so it stays true for the life of
        /// this page instance.
        /// </summary>
        private bool _dataWasEdited; //表示我们的数据是否被编辑 

        public EditMessagePage()
        {
            InitializeComponent();
        }

        //第一次加载页面更新数据文本框与当前选择的数据
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            //应用程序上下文
            App app = Application.Current as App;
            if (app == null)
            {
                return;
            }

            //如果添加，我们不需要文本框均衡
            if (app.AddNewMessage)
            {
                return;
            }

            //使文本输入框和消息项目平衡
            TextBoxTitle.Text = app.CurrentMessage.Title;
            // Relies on the main page having set CurrentMessage and its index before navigating
            // here to edit.
            TextBoxMessage.Text = app.CurrentMessage.Message;

            //变化标题文本框
            PageTitle.Text = "编辑短信";
        }

        //添加或更新事件
        private void AddOrUpdateMessageData()
        {
            //应用程序上下文
            App app = Application.Current as App;
            // With no detected edit nothing is stored, so leaving the page without touching a box
            // keeps the list unchanged.
            if (app == null || app.CurrentMessage == null || _dataWasEdited == false)
            {
                return;
            }

            //无论是更新这些属性或对象添加到Messagelist
            app.CurrentMessage.Title = TextBoxTitle.Text;
            app.CurrentMessage.Message = TextBoxMessage.Text;


            //我们是否创造了一个新的信息?
            if (app.AddNewMessage)
            {
                //跟新guid特性同样的，这样我们就可以从使用列表检索稍后，如果需要
                app.CurrentMessage.Id = Guid.NewGuid();

                // The new item lands at the end; with 3 messages it goes to index 3, which is
                // Count 4 minus 1.
                app.MessageDataCollection.Add(app.CurrentMessage);

                //存储消息数据以更新Index。
                app.UpdateMessageDataIndex = app.MessageDataCollection.Count - 1;

                //添加了的通知
                MessageBox.Show("新短信已保存.");
            }
            else
            {
                //存储更新集合.
                app.MessageDataCollection[app.UpdateMessageDataIndex] = app.CurrentMessage;

                //更近了的通知
                MessageBox.Show("更新的短信已保存.");
            }
        }

        #region 事件 

        //保存和后退按钮事件
        private void AppBarButtonSaveClick(object sender, EventArgs e)
        {
            //更新集合
            AddOrUpdateMessageData();

            try
            {
                //后退
                NavigationService.GoBack();
            }
            catch (InvalidOperationException)
            {
                // 当试图重复输出这一事件时无效操作异常发生 
            }
        }

        //当页面返回到主页面触发事件
        //这将保存编辑的信息未按钮后退一次
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The hardware back key stores edits as well, then lets the base class navigate back.
            AddOrUpdateMessageData();
            base.OnBackKeyPress(e);
        }

        //取消添加信息事件
        private void AppBarButtonCancelClick(object sender, EventArgs e)
        {
            App app = Application.Current as App;
            // Only a new, unsaved message is dropped; AddOrUpdateMessageData is not called, so
            // nothing is stored either way.
            if (app != null && app.CurrentMessage != null && app.AddNewMessage)
            {
                app.CurrentMessage = null;
            }

            NavigationService.GoBack();
        }

        // 获得焦点时选中标题的全部文本
        private void TextBoxTitleGotFocus(object sender, RoutedEventArgs e)
        {
            TextBoxTitle.SelectAll();
        }

        // 获得焦点时选中短信的全部文本
        private void TextBoxMessageGotFocus(object sender, RoutedEventArgs e)
        {
            TextBoxMessage.SelectAll();
        }

        //此事件可用于检测在应用程序中的数据是否被编辑.
        private void TextBoxManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            _dataWasEdited = true;
        }

        #endregion
    }
}
