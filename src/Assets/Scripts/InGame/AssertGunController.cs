/*
 * Forwards Start and Update unchanged to GunBaseController.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AssertGunController : GunBaseController
{
    void Start()
    {
        base.Start();
    }

    void Update()
    {
        base.Update();
    }
}
