/*
 * Raises PropertyChanged for a named property using a delegate passed in, since an event can only
 * be invoked by its own class; when there are no subscribers, nothing is called.
 */
using UnityEngine;
using SQLite4Unity3d;
using System.ComponentModel;

namespace LORVAFEN.Models
{
	public static class PropertyChangedExtensions
	{
		public static void RaisePropertyChanged(this INotifyPropertyChanged obj, string propertyName, PropertyChangedEventHandler propertyChanged)
		{
			PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
			PropertyChangedEventHandler handler = propertyChanged;
			if (handler != null)
			{
				handler(obj, args);
			}
		}
	}
}
