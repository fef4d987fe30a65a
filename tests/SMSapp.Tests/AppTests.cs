using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using WindowsPhone;
using Xunit;

namespace SMSapp.Tests
{
    // Drives the app on the stand-in phone with typed scripts, as the example does; each test
    // starts from no saved file.
    public class AppTests
    {
        public AppTests()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists("messages.xml"))
            {
                store.DeleteFile("messages.xml");
            }
        }

        private static Messages Save(params string[] titles)
        {
            var messages = new Messages();
            foreach (string title in titles)
            {
                // Each message is the title plus " text", so a saved "A" shows on the main list as
                // "A | A text"; fresh Guids let the load test compare ids.
                messages.MessageCollection.Add(new MessageDataType { Id = Guid.NewGuid(), Title = title, Message = title + " text" });
            }
            messages.Save();
            return messages;
        }

        private static string Run(string script)
        {
            var output = new StringWriter();
            // Run returns when the script runs out or when back on the first page closes the app.
            Phone.Run(new App(), new StringReader(script), output);
            return output.ToString();
        }

        // The last screen printed, from its separator on.
        private static string Last(string output) => output.Substring(output.LastIndexOf("----"));

        /// <summary>
        /// Numbers items from 1 as Print does, with the app bar button in brackets and its menu
        /// item in parentheses; MainScreen("A | A text") gives "----\nSMSapp\n短信\n1. A | A
        /// text\n[添加] (关于)\n".
        /// </summary>
        private static string MainScreen(params string[] items) =>
            "----\nSMSapp\n短信\n" + string.Concat(items.Select((item, i) => $"{i + 1}. {item}\n")) + "[添加] (关于)\n";

        [Fact]
        public void StartListsTheTemplatesSavedEarlier()
        {
            Save("A", "B");
            // With an empty script only the start screen is printed before input ends, so the
            // whole output must equal it.
            Assert.Equal(MainScreen("A | A text", "B | B text"), Run(""));
        }

        [Fact]
        public void AboutPageAndBack()
        {
            string output = Run("tap 关于\nback");
            // The about screen sits between the echoed tap and the echoed back, and the back
            // returns to the main screen that Last checks.
            Assert.Contains("> tap 关于\n----\nSMSapp\n关于\nSMSapp\n1.0.0.0\n\n\n\n> back\n", output);
            Assert.Equal(MainScreen(), Last(output));
        }

        [Fact]
        public void LoadWithNoFileIsEmptyAndSaveThenLoadGivesBackTheTemplates()
        {
            Assert.Empty(Messages.Load().MessageCollection);
            Messages saved = Save("A", "B");
            Messages loaded = Messages.Load();
            Assert.Equal(new[] { "A", "B" }, loaded.MessageCollection.Select(m => m.Title));
            Assert.Equal(new[] { "A text", "B text" }, loaded.MessageCollection.Select(m => m.Message));
            Assert.Equal(saved.MessageCollection.Select(m => m.Id), loaded.MessageCollection.Select(m => m.Id));
        }

        [Fact]
        public void AddSavesWithTheSaveButtonAndTheBackKeyAndIsKeptAfterClosing()
        {
            Save("A");
            // The first template is saved with 保存 and its message box is answered ok; the second
            // is left with the back key instead, and the last back closes the app from the main
            // page.
            string output = Run("tap 添加\ntype TextBoxTitle Meeting\ntype TextBoxMessage I am in a meeting\ntap 保存\nok\n"
                + "tap 添加\ntype TextBoxTitle Home\nback\nok\nback");
            Assert.Contains("----\nSMSapp\n新短信\nTextBoxTitle: \nTextBoxMessage: \n[保存] [取消]\n", output);
            Assert.Contains("> tap 保存\nMessageBox: 新短信已保存. [OK]\n", output);
            // Home had no message typed, so its line ends with an empty text after the separator.
            Assert.Equal(MainScreen("A | A text", "Meeting | I am in a meeting", "Home | "), Run(""));
        }

        [Fact]
        public void EditChangesTheHeldTemplateInPlace()
        {
            Save("A", "B", "C");
            // hold 2 opens the second item's context menu, and tap 编辑 picks its menu item by
            // header.
            string output = Run("hold 2\ntap 编辑\ntype TextBoxMessage changed\ntap 保存\nok");
            Assert.Contains("ContextMenu: 编辑 | 删除\n", output);
            Assert.Contains("编辑短信\nTextBoxTitle: B\nTextBoxMessage: B text\n", output);
            Assert.Contains("MessageBox: 更新的短信已保存. [OK]\n", output);
            Assert.Equal(MainScreen("A | A text", "B | changed", "C | C text"), Run(""));
            // The phone unloads the app while the edit page is open.
            output = Run("unload\nhold 1\ntap 编辑\naway\ntype TextBoxMessage again\ntap 保存\nok");
            Assert.Equal(MainScreen("A | again", "B | changed", "C | C text"), Last(output));
        }

        [Fact]
        public void DeleteRemovesTheHeldTemplateOnly()
        {
            Save("A", "B");
            string output = Run("hold 1\ntap 删除\nok");
            // A caption and OKCancel make the stub MessageBox print the caption after "MessageBox"
            // and both buttons.
            Assert.Contains("MessageBox 确定删除: 你确定? [OK] [Cancel]\n", output);
            Assert.Equal(MainScreen("B | B text"), Last(output));
        }

        [Fact]
        public void NothingChangesWithoutAnEditOrWhenCancelled()
        {
            Save("A");
            // Saving with untouched boxes writes nothing and shows no message box.
            Assert.DoesNotContain("MessageBox", Run("tap 添加\ntap 保存"));
            // Cancel drops a new template even when it was typed.
            Run("tap 添加\ntype TextBoxTitle New\ntap 取消");
            // Cancel on the delete box keeps the template.
            Assert.Equal(MainScreen("A | A text"), Last(Run("hold 1\ntap 删除\ncancel")));
            // An empty run confirms that none of the three runs above changed the saved file.
            Assert.Equal(MainScreen("A | A text"), Run(""));
        }

        [Fact]
        public void SendReachesTheComposerWithThePickedNumberAndTheTappedText()
        {
            Save("A", "B");
            // The chooser appears again for the same item only if the second tap raises
            // SelectionChanged, which the stub ListBox skips while that item is still selected.
            string output = Run("tap 2\npick 5551234 Alice\ntap 2");
            Assert.Contains("> pick 5551234 Alice\nSMS to 5551234: B text\n" + MainScreen("A | A text", "B | B text") + "> tap 2\nPhoneNumberChooser", output);
            // The phone unloads the app while the chooser is open.
            Assert.Contains("> pick 5551234 Alice\nSMS to 5551234: A text\n", Run("unload\ntap 1\npick 5551234 Alice"));
        }

        [Fact]
        public void BackingOutOfTheChooserSendsNothing()
        {
            Save("A");
            // The back line answers the chooser's question, so the result carries no phone number,
            // and the phone returns to the main screen without printing an SMS line.
            string output = Run("tap 1\nback");
            Assert.DoesNotContain("SMS to", output);
            Assert.EndsWith("> back\n" + MainScreen("A | A text"), output);
        }

        [Fact]
        public void AwayKeepsATemplateAddedJustBefore()
        {
            // away leaves and comes back without an unload, so the final screen must still list
            // the template saved just before.
            string output = Run("tap 添加\ntype TextBoxTitle New\ntap 保存\nok\naway");
            Assert.Equal(MainScreen("New | "), Last(output));
        }
    }
}
