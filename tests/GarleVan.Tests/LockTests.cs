/*
 * Checks how AppVm's lock state is set. A new AppVm starts locked unless a LockReadyMessage
 * recipient replies false. LockVm's unlock command clears the lock without being handed the AppVm.
 */
using CommunityToolkit.Mvvm.Messaging;
using GarleVan.Terminal.Messages;
using GarleVan.Terminal.ViewModels;
using Xunit;

namespace GarleVan.Tests
{
    public class LockTests
    {
        [Fact]
        public void TheKioskStartsLockedAndTheLockScreenUnlocksIt()
        {
            var app = new AppVm();
            Assert.True(app.IsLocked);

            new LockVm().UnlockCommand.Execute(null);

            Assert.False(app.IsLocked);
        }

        [Fact]
        public void ABusyPageRefusesTheLock()
        {
            var page = new object();
            WeakReferenceMessenger.Default.Register<LockReadyMessage>(page, (r, m) => m.Reply(false));
            try
            {
                Assert.False(new AppVm().IsLocked);
            }
            finally
            {
                // Removed in finally, so the refusing recipient does not stay on the shared
                // default messenger and lock out later tests.
                WeakReferenceMessenger.Default.UnregisterAll(page);
            }
        }
    }
}
