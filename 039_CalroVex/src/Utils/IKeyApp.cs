/*
 * Declares three interfaces: a refresh call for elements affected by key changes, checks and text
 * for keyed options passed as a long, and a second check of those options.
 */
using System;

namespace CalroVex.Utils
{
  public interface IKeyChangeEffected
  {
    //call when keys change
    void UpdateKeyControledElements();
  }

  public interface IKeyedOptionsApp
  {
    bool IsOptionKeysEnabled(long options);
    string GetKeyedOptionsString();
    event EventHandler KeyedOptionsChanged;
    bool CanRunKeyedOptions(long options);
  }

  public interface IKeyedOptionsFromMfgProvider
  {
    bool CanRunKeyedOptionsFromMfg(long options);
  }
}
