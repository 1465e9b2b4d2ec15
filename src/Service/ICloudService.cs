/*
 * Observable contract whose CloudSaveProcess takes an Action callback named uploadCB.
 */
using System.ComponentModel;
using System;

namespace LORVAFEN.Service
{
    public interface ICloudService : INotifyPropertyChanged
    {
        void CloudSaveProcess(Action uploadCB);
    }
}
