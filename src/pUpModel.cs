/*
 * Stores a pUpTyp and an amount; _durtn starts equal to _amnt.
 */
using UnityEngine;

public class pUpModel
{
  pUpTyp _typ;
  public int _amnt, _durtn;

  private pUpModel(pUpTyp pUpTyp, int amnt)
  {
    _amnt = amnt;
    _durtn = amnt;
    _typ = pUpTyp;
  }

  void Update()
  {

  }
}
