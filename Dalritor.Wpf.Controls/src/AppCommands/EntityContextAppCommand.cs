/*
 * Ties a relay command to the current data selection. It subscribes to the current data service
 * when constructed, keeps the latest CurrentDataObject, and passes that object as the parameter to
 * both CanExecute and Execute.
 */
using System;
using System.Windows;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Core.Common;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public class EntityContextAppCommand : AppCommandBase, IObserver<CurrentDataObject>
    {
        private CurrentDataObject _value;
        private readonly IDisposable _subscriber;

        public EntityContextAppCommand(
            string owner,
            CommandDescription commandDescription,
            ICurrentDataService currentDataService,
            RelayCommand command)
            : base(owner, commandDescription)
        {
            Command = command;
            _subscriber = currentDataService.Subscribe(this);
        }

        public override void Execute()
        {
            if (Command.CanExecute(_value))
            {
                Command.Execute(_value);
            }
        }

        public override RelayCommand Command { get; }

        public void OnNext(CurrentDataObject value)
        {
            _value = value;
            // Raising CanExecuteChanged lets bound UI re-check enablement for the new selection.
            Command.OnCanExecuteChanged(null);
        }

        public override bool IsEnabled => Command.CanExecute(_value);

        /// <summary>
        /// Errors from the stream are ignored, and the last received value stays in use.
        /// </summary>
        public void OnError(Exception error)
        {
        }

        public void OnCompleted()
        {
            // Completion ends the subscription taken in the constructor.
            _subscriber?.Dispose();
        }
        public override bool IsContextableCommand => true;
    }
}
