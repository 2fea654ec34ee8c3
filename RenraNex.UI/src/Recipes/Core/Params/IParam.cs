/*
 * Contracts for parameters: untyped metadata with Reset, plus a typed Value that renderers can
 * observe through PropertyChanged.
 */
using System.ComponentModel;

namespace RenraNex.UI.Recipes.Core.Params
  {
  public interface IParam
    {
    string Name { get; }
    string NickName { get; }
    string Description { get; }

    bool IsHidden { get; }

    void Reset();
    }

  public interface IParam<T> : IParam, INotifyPropertyChanged
    {
    T Value { get; set; }
    }
  }
