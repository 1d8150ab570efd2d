/// <summary>
/// On Start, adds the ResourcesBlock prefab under this object; unless buyEnable is set, its
/// add-resources button shows the inactive buy sprite.
/// </summary>
public class ResourceBlockLoader : UnityEngine.MonoBehaviour
{
    public bool buyEnable = false;

    void Start()
    {
        UnityEngine.GameObject res = (UnityEngine.GameObject)UnityEngine.Resources.Load("ResourcesBlock", typeof(UnityEngine.GameObject));
        ResourceSync loadedResourcesBlock = UIManager.AddUIObjectScaled(res, gameObject).GetComponentInChildren<ResourceSync>();

        // The normal, hover, pressed and current sprites are all replaced, so hovering or pressing
        // does not bring back the active look.
        if (loadedResourcesBlock.addResourcesButton != null && !buyEnable)
        {
            loadedResourcesBlock.addResourcesButton.normalSprite = "buy_resources_inactive";
            loadedResourcesBlock.addResourcesButton.hoverSprite = "buy_resources_inactive";
            loadedResourcesBlock.addResourcesButton.pressedSprite = "buy_resources_inactive";

            loadedResourcesBlock.addResourcesButton.GetComponentInChildren<UISprite>().spriteName = "buy_resources_inactive";
        }
    }
}
