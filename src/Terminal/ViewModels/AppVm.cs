/*
 * Tracks whether the terminal is locked. Each user interaction restarts an idle timer. On every
 * tick, Lock sends a LockReadyMessage and sets IsLocked when no recipient replies or the reply is
 * true. An UnlockRequestMessage clears the flag, and construction attempts an immediate lock.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GarleVan.Terminal.Messages;
using System;
using System.Windows.Threading;

namespace GarleVan.Terminal.ViewModels
{
    class AppVm : ObservableObject
    {
        private bool _isLocked;

        public bool IsLocked {
            get => _isLocked; private set => SetProperty(ref _isLocked, value);
        }

        public RelayCommand UserInteractionCommand { get; }

        public RelayCommand DevToolsCommand { get; }

        readonly DispatcherTimer _idleTimer = new DispatcherTimer(DispatcherPriority.Normal);

        public AppVm()
        {
            _idleTimer.Interval = App.Config.Lock.IdleTimeout;
            _idleTimer.Tick += IdleTimer_Tick;

            UserInteractionCommand = new RelayCommand(UserInteraction);
            DevToolsCommand = new RelayCommand(() => WeakReferenceMessenger.Default.Send(new DevToolsMessage()));
            WeakReferenceMessenger.Default.Register<AppVm, UserInteractionMessage>(this, (x, e) => x.UserInteraction());
            WeakReferenceMessenger.Default.Register<AppVm, UnlockRequestMessage>(this, (x, e) => x.Unlock());

            Lock();
        }

        private void IdleTimer_Tick(object sender, EventArgs e)
        {
            Lock();
        }

        private void UserInteraction()
        {
            // Stop then Start restarts the countdown from the full timeout; the timer is first
            // started here, not in the constructor.
            _idleTimer?.Stop();
            _idleTimer?.Start();
        }

        private void Lock()
        {
            // Skipping the request while locked avoids asking recipients again, since a true reply
            // also sends the browser back to its start page.
            if (IsLocked) return;

            var response = WeakReferenceMessenger.Default.Send(new LockReadyMessage());

            // A false reply, as during a payment, leaves the terminal unlocked; the timer keeps
            // ticking, so the next tick asks again.
            if (!response.HasReceivedResponse || response.Response)
            {
                IsLocked = true;
            }
        }

        private void Unlock()
        {
            IsLocked = false;
        }
    }
}
