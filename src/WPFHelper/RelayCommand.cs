/*
 * Wraps delegates as WPF ICommand objects, in an untyped and a typed form. Execute calls the
 * stored action. CanExecute returns true when no predicate was given, and otherwise the
 * predicate's answer. CanExecuteChanged handlers are forwarded to CommandManager.RequerySuggested
 * and recorded in a set, so that each delegate is hooked once and Dispose can unhook all of them.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;

namespace torneTec.SystemDesk.DialogFoundationWPF.WPFHelper
{
  public class RelayCommand : ICommand, IDisposable
  {
    private readonly Action<object> execute;
    private readonly Predicate<object> canExecute;

    /// <summary>
    /// Tracks the handlers added to RequerySuggested. Adding an equal delegate twice does nothing,
    /// and removing one that is not held does nothing.
    /// </summary>
    private HashSet<EventHandler> canExecutes = new HashSet<EventHandler>();

    public RelayCommand(Action<object> execute)
      : this(execute, null)
    {
    }

    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
    {
      // The action is checked once here, so Execute calls it without a null check.
      if (execute == null)
      {
        throw new ArgumentNullException("execute");
      }

      this.execute = execute;
      this.canExecute = canExecute;
    }

    public bool CanExecute(object parameter)
    {
      return this.canExecute == null || this.canExecute(parameter);
    }

    public event EventHandler CanExecuteChanged
    {
      add
      {
        if (!this.canExecutes.Contains(value))
        {
          CommandManager.RequerySuggested += value;
          this.canExecutes.Add(value);
        }
      }

      remove
      {
        if (this.canExecutes.Contains(value))
        {
          CommandManager.RequerySuggested -= value;
          this.canExecutes.Remove(value);
        }
      }
    }

    public void Execute(object parameter)
    {
      this.execute(parameter);
    }

    public void Dispose()
    {
      foreach (var handler in this.canExecutes)
      {
        CommandManager.RequerySuggested -= handler;
      }
    }
  }

  public class RelayCommand<T> : ICommand, IDisposable
  {
    private readonly Action<T> execute;
    private readonly Predicate<T> canExecute;

    private HashSet<EventHandler> canExecutes = new HashSet<EventHandler>();

    public RelayCommand(Action<T> execute)
      : this(execute, null)
    {
    }

    public RelayCommand(Action<T> execute, Predicate<T> canExecute)
    {
      if (execute == null)
      {
        throw new ArgumentNullException("execute");
      }

      this.execute = execute;
      this.canExecute = canExecute;
    }

    [System.Diagnostics.DebuggerStepThrough]
    public bool CanExecute(object parameter)
    {
      // The parameter is cast to T. A null parameter with a non-nullable value type T, or an
      // object of another type, throws instead of returning false.
      return this.canExecute == null || this.canExecute((T)parameter);
    }

    public event EventHandler CanExecuteChanged
    {
      add
      {
        if (!this.canExecutes.Contains(value))
        {
          CommandManager.RequerySuggested += value;
          this.canExecutes.Add(value);
        }
      }

      remove
      {
        if (this.canExecutes.Contains(value))
        {
          CommandManager.RequerySuggested -= value;
          this.canExecutes.Remove(value);
        }
      }
    }

    public void Execute(object parameter)
    {
      // The same cast to T applies here as in CanExecute.
      this.execute((T)parameter);
    }

    public void Dispose()
    {
      foreach (var handler in this.canExecutes)
      {
        CommandManager.RequerySuggested -= handler;
      }
    }
  }
}
