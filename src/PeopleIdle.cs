/*
 * An FSMState over Peopele that adds no behaviour of its own.
 */
using UnityEngine;

public class PeopleIdle : FSMState<Peopele>
{
}
