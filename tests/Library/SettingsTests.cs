/*
 * Drives the settings-related dialogs and services through the shared test host of AppTest, which
 * provides the document, the view finder, the fake speech, launcher and dialog recorders, and the
 * settings store. Most tests follow the same order: open a document, run a command, take the view
 * model that the command opened, change its values and press Ok. The stored result is then checked
 * both on the instance shared through IoC and on a fresh instance that reads the settings back.
 * This shows that changes reach the shared objects and the store only on Ok, and that they survive
 * into new instances.
 */
using System;
using System.Linq;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.Version;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.AboutBox;
using com.minera.Mvvm.Vokabel.Library.ViewModels.FileAction;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Vokabel.Library.ViewModels.TipsManager;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Header;
using Vokabel.Tests.Support;
using Xunit;

namespace Vokabel.Tests.Library
{
    public class SettingsTests : AppTest
    {
        [Fact]
        public void SpeakSaysTheSelectedWordWithTheVoiceOfItsLanguage()
        {
            // The setting for "german" makes only language 0 of the opened document speakable. The
            // spoken record lists volume before rate, so the arguments 0.8 and 0.5 come out as
            // "0.5|0.8".
            IoC.Resolve<SpeechSettings>().Add(new SpeechSettings.SpeechSettingItem("voice-de", "german", 0.8, 0.5));
            Open("Haus * Heim [das]=house");
            Assert.True(Doc.IsLanguage0Speakable);
            Assert.False(Doc.IsLanguage1Speakable);
            Select(0);

            Doc.CommandSpeak0.Execute(null);

            // The synonyms are spoken one per line and the bracketed comment is left out. "\r" is
            // stripped so that the check does not depend on the platform's line break.
            Assert.Equal("voice-de|Haus\nHeim|0.5|0.8", Speech.Spoken.Single().Replace("\r", ""));
        }

        [Fact]
        public void VoiceSettingsChooseTheVoiceOfALanguage()
        {
            Open("Haus=house");
            Doc.CommandShowDocumentProperties.Execute(null);
            VokabelDocumentHeaderViewModel header = Views.Last<VokabelDocumentHeaderViewModel>(ViewTypes.DocumentProperites);
            header.CommandOpenSpeechSettingsLanguage0.Execute(null);
            SpeechSettingsViewModel voice = Views.Last<SpeechSettingsViewModel>(ViewTypes.SpeechSettings);
            // The voice list starts with an entry whose id is empty, before the one installed
            // voice, and test speech stays disabled until a real voice is chosen.
            Assert.Equal(new[] { "", "voice-de" }, voice.Voices.Select(v => v.Id));
            Assert.False(voice.CommandTestSpeech.CanExecute(null));

            voice.SelectedVoice = voice.Voices[1];
            // SpeedItems[4] has the rate value 1.5, as read back at the end of the test.
            voice.SelectedRateItem = voice.SpeedItems[4];
            voice.Volume = 50;
            // A volume of 50 is spoken as 0.5, which is volume before rate, as in the recorded
            // line.
            voice.CommandTestSpeech.Execute(null);
            Assert.Equal("voice-de|This is how the selected voice sounds.|0.5|1.5", Speech.Spoken.Single());
            // Choosing a voice alone does not yet make the language speakable; Ok applies it.
            Assert.False(Doc.IsLanguage0Speakable);
            voice.OkCommand.Execute(null);

            Assert.True(Doc.IsLanguage0Speakable);
            // A fresh SpeechSettings that reads the store sees the saved voice, so Ok also
            // persisted it.
            SpeechSettings stored = new SpeechSettings();
            stored.ReadSettings();
            Assert.True(stored.HasActiveSpeechSetting("German"));
            // Reopening the dialog for language 0 restores the saved voice, rate and volume.
            header.CommandOpenSpeechSettingsLanguage0.Execute(null);
            voice = Views.Last<SpeechSettingsViewModel>(ViewTypes.SpeechSettings);
            Assert.Equal(new object[] { "voice-de", 1.5, 50.0 }, new object[] { voice.SelectedVoice.Id, voice.SelectedRateItem.Value, voice.Volume });
        }

        [Fact]
        public void QuizSettingsAreStoredOnOk()
        {
            // A count of 50 is stored beforehand, but the dialog shows MaxQuizCount instead.
            Settings.Roaming["QuizSettingsQuizCount"] = 50;
            Open("Haus=house");
            Doc.CommandShowQuizSettings.Execute(null);
            QuizSettingsViewModel dialog = Views.Last<QuizSettingsViewModel>(ViewTypes.QuizSettingsView);
            Assert.Equal("English → German", dialog.Language1To0String);
            Assert.Equal(QuizSettings.MaxQuizCount, dialog.QuizSettings.QuizCount);

            dialog.QuizSettings.QuizCount = 5;
            dialog.QuizSettings.Requiz = QuizSettings.RequizSetting.AfterEachQuizMax2;
            dialog.CorrectionSettings.CheckCase = true;
            dialog.ResultSettings.FlagIfRight = false;
            dialog.QuizSpeechSetting.SpeechModeValue = QuizSpeechSettings.SpeechMode.Off;
            // The stored value is still 50 after the edits, so nothing is written before Ok.
            Assert.Equal(50, Settings.Roaming["QuizSettingsQuizCount"]);
            dialog.OkCommand.Execute(null);

            Assert.Equal(5, IoC.Resolve<QuizSettings>().QuizCount);
            Assert.Equal(QuizSettings.RequizSetting.AfterEachQuizMax2, IoC.Resolve<QuizSettings>().Requiz);
            // A new dialog that reads the store gets the correction, result and speech choices,
            // which shows they were saved.
            QuizSettingsViewModel again = new QuizSettingsViewModel();
            again.ReadSettings();
            Assert.True(again.CorrectionSettings.CheckCase);
            Assert.False(again.ResultSettings.FlagIfRight);
            Assert.Equal(QuizSpeechSettings.SpeechMode.Off, again.QuizSpeechSetting.SpeechModeValue);
        }

        [Fact]
        public void OnlineLookUpLaunchesTheUrlOfTheChosenSite()
        {
            // The space in "big house" is escaped as %20 in the launched addresses.
            Open("Haus=big house", "Hund=dog");
            Select(0);

            // The first search uses the default site. Selecting service 2 then switches to another
            // site, and the search runs again there.
            Doc.CommandLookUpOnlineSearch1.Execute(null);
            Doc.OnlineLookUpServiceSearch.Services[2].CommandSelect.Execute(null);
            Doc.CommandLookUpOnlineSearch1.Execute(null);
            // With both words selected, translate joins them with Environment.NewLine before
            // Uri.EscapeDataString.
            Select(1, 0);
            Doc.CommandLookUpOnlineTranslate0.Execute(null);

            Assert.Equal(new[] { "https://www.google.com/search?q=big%20house", "http://www.wikipedia.org/wiki/big%20house",
                "https://translate.google.com/?text=" + Uri.EscapeDataString("Haus" + Environment.NewLine + "Hund") }, Launcher.Launched);
            // A new search manager starts on the service chosen here, so the choice was stored.
            Assert.Equal("Wikipedia", new OnlineLookUpServiceManager(OnlineLookUpServiceManager.ServiceType.Search).SelectedService.Id);
        }

        [Fact]
        public void ProgramSettingsAreStoredOnOk()
        {
            Doc.CommandShowSettings.Execute(null);
            Assert.NotNull(Views.Find(ViewTypes.SettingsView));
            // The program's view opener gives the settings window a fresh copy, read, without auto save.
            MainSettings dialog = new MainSettings();
            dialog.ReadSettings();
            // With AllowAutoSave off, property changes stay in this copy. The shared instance
            // still has ShowSynonymButton off until Ok.
            dialog.AllowAutoSave = false;

            dialog.ShowSynonymButton = true;
            dialog.AutoOpenLastUsedFile = false;
            dialog.LanguagePosition = 1;
            Assert.False(IoC.Resolve<MainSettings>().ShowSynonymButton);
            dialog.OkCommand.Execute(null);

            MainSettings shared = IoC.Resolve<MainSettings>();
            Assert.True(shared.ShowSynonymButton);
            Assert.False(shared.AutoOpenLastUsedFile);
            Assert.Equal(1, shared.LanguagePosition);
            // LanguagePosition 1 is stored in the roaming settings as the code "en".
            Assert.Equal("en", Settings.Roaming["LanguageCode"]);
            // A word added after Ok picks up the new synonym-button setting.
            Doc.CommandAdd.Execute(null);
            Assert.True(Doc.SelectedWord.ShowSynonymButton);
        }

        [Fact]
        public void ClearingRecentFilesNeedsAYes()
        {
            // Opening the document put one entry into the recent list.
            Open("Haus=house");
            MainSettings dialog = new MainSettings();
            Assert.True(Doc.RecentFileList.HasRecentFileList);

            // With no answer queued, the prompt is not answered Yes, so the list stays.
            dialog.CommandClearRecentFiles.Execute(null);
            Assert.Single(Settings.Roaming.Recent);
            Dialogs.Answers.Enqueue(DialogManagerButton.Yes);
            // A queued Yes lets the clear go through. The document's list and the command's
            // CanExecute then follow the empty store.
            dialog.CommandClearRecentFiles.Execute(null);

            Assert.Empty(Settings.Roaming.Recent);
            Assert.False(Doc.RecentFileList.HasRecentFileList);
            Assert.False(dialog.CommandClearRecentFiles.CanExecute(null));
        }

        [Fact]
        public void StartPageAsksForAReviewOnlyOnceItIsTime()
        {
            // A start page shown before the launch threshold adds no message and leaves the review
            // question open.
            int messages = Dialogs.Messages.Count;
            new FileActionViewModel().OnNavigatedTo(NavigationToReason.CurrentViewCreated);
            Assert.Equal(messages, Dialogs.Messages.Count);
            Assert.True(ReviewSettings.MayWantToReview);

            // Once LaunchCount reaches LaunchCountBeforeAskForReview, the start page asks.
            ReviewSettings.LaunchCount = ReviewSettings.LaunchCountBeforeAskForReview;
            Dialogs.Answers.Enqueue(DialogManagerButton.No);
            new FileActionViewModel().OnNavigatedTo(NavigationToReason.CurrentViewCreated);

            Assert.Equal(messages + 1, Dialogs.Messages.Count);
            // Answering No ends further asking.
            Assert.False(ReviewSettings.MayWantToReview);
        }

        [Fact]
        public void TipsStartWithTheFirstAndGoOnAtTheNextLaunch()
        {
            // Two separate instances show different text ids, so the tip position carries over
            // from one instance to the next.
            Assert.Equal(235, new TipsManager().TextLink.TextId);
            Assert.Equal(299, new TipsManager().TextLink.TextId);
        }

        [Fact]
        public void AboutBoxShowsTheVersionAndLaunchesItsLinks()
        {
            Doc.CommandAbout.Execute(null);
            // The command opens the about view without giving it a data context.
            Assert.Null(Views.Find(ViewTypes.AboutView).DataContext);
            // The about window makes its own view model.
            AboutBoxViewModel about = new AboutBoxViewModel();
            about.OnViewModelClose = () => Closed = true;

            // The homepage and the email address are launched in that order, matching the order of
            // the later assertion.
            about.CommandLaunchHomepage.Execute(null);
            about.CommandLaunchEmail.Execute(null);
            // Ok runs the OnViewModelClose callback, which sets Closed.
            about.CommandOk.Execute(null);

            Assert.Equal("Version " + IoC.Resolve<ApplicationVersion>(), about.VersionString);
            Assert.Equal(new[] { "http://www.vokabel.example/", "mailto:support@vokabel.example" }, Launcher.Launched);
            Assert.Equal("English: The Vokabel team", about.Translators.Select(t => t.LanguageCode + ": " + t.Translator).Single());
            Assert.True(Closed);
        }
    }
}
