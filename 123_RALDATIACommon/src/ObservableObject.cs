using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RALDATIA.Common;

/// <summary>
/// INotifyPropertyChanged base: SetProperty stores a new value and raises PropertyChanged only when
/// the value differs.
/// </summary>
public abstract class ObservableObject : INotifyPropertyChanged
{
	public event PropertyChangedEventHandler PropertyChanged;

	protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
	{
		return SetProperty(ref field, value, null, null, propertyName);
	}

	/// <summary>
	/// onChanged runs after the value is stored and before PropertyChanged is raised.
	/// </summary>
	protected bool SetProperty<T>(ref T field, T value, Action onChanged, [CallerMemberName] string propertyName = null)
	{
		return SetProperty(ref field, value, onChanged, null, propertyName);
	}

	/// <summary>
	/// onChanging gets the old value before the new one is stored.
	/// </summary>
	protected bool SetProperty<T>(ref T field, T value, Action onChanged, Action<T> onChanging, string propertyName)
	{
		if (EqualityComparer<T>.Default.Equals(field, value))
		{
			return false;
		}

		onChanging?.Invoke(field);
		field = value;
		onChanged?.Invoke();
		OnPropertyChanged(propertyName);
		return true;
	}
}
