using System;
using UnityEngine;

public class TestTemplatePageScene : PageSceneRoot
{
    /// ctor
    public TestTemplatePageScene()
        : base() {
    }

    /// TestTemplate page code.
    public override string pageCode {
        // The code identifying this page.
        get { return "test-a001"; }
    }

    /// TestTemplate group page.
    public override Type defaultGroupScene {
        get { return typeof(TemplateGroupScene); }
    }

    /// TestTemplate page transition source.
    public override Type defaultTransitionSource {
        // Returning null means this page uses no transition.
        get { return null; } // Non use transition.
    }

}
