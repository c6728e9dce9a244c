using System;
using System.Collections;

public class SimpleMobAI : AbstractAI
{
    static readonly Random random = new Random();

    public static byte[] GetAiRandom()
    {
        var bytes = new byte[16];
        lock (random)
            random.NextBytes(bytes);
        return bytes;
    }

    public override void ManualStart(bool isIdle)
    {
        base.ManualStart(isIdle);
        RunAI();
    }

    public override void RunAI()
    {
        StartCoroutine("AI");
    }

    public override void StopAI()
    {
        StopCoroutine("AI");
    }

    IEnumerator AI()
    {
        throw new NotImplementedException();
    }
}
