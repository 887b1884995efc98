/*
 * Backs the lock screen: ImagePath comes from the lock settings and is null when that section is
 * absent, and UnlockCommand broadcasts an UnlockRequestMessage.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GarleVan.Terminal.Messages;

namespace GarleVan.Terminal.ViewModels
{
    class LockVm
    {
        public string ImagePath => App.Config.Lock?.ImagePath;

        public RelayCommand UnlockCommand { get; }

        public LockVm()
        {
            UnlockCommand = new RelayCommand(() => WeakReferenceMessenger.Default.Send(new UnlockRequestMessage()));
        }
    }
}
