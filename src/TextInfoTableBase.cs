/*
 * Prefixes the Language folder before base.Awake builds its paths.
 */
using UnityEngine;

public abstract class TextInfoTableBase : InfoTable
{
    public override void Awake()
    {
        InfoFileName = "Language/" + InfoFileName;
        base.Awake();
    }
}
