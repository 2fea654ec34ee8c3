/*
 * Parameter that carries a fixed list of choices alongside its value; the name, texts, default and
 * hidden flag are passed to ParamBase.
 */
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.UI.Recipes.Core.Params
  {
  public class ChoiceParam<T> : ParamBase<T>
    {
    public IReadOnlyList<T> Choices { get; }

    public ChoiceParam(
            string name,
            string nick,
            string desc,
            IEnumerable<T> choices,
            T @default,
            bool hidden = false)
            : base(name, nick, desc, @default, hidden)
      {
      // ToList enumerates the sequence once and stores a new list.
      Choices = choices.ToList();
      }
    }
  }
