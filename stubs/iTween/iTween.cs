// Stand-in for the iTween plug-in: ValueTo moves a number linearly from "from" to "to" over
// "time" seconds, sending it each frame to "onupdate" as a float, then calls "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    float elapsed;

    /// <summary>
    /// Name, value, name, value... as a Hashtable.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float time = Convert.ToSingle(args["time"]);
        float t = elapsed >= time ? 1 : elapsed / time;
        SendMessage((string)args["onupdate"], Mathf.Lerp(Convert.ToSingle(args["from"]), Convert.ToSingle(args["to"]), t));

        if (t < 1)
            return;

        if (args.ContainsKey("oncomplete"))
        {
            SendMessage((string)args["oncomplete"]);
        }
        Destroy(this);
    }
}
