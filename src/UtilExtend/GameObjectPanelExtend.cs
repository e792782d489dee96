/*
 * Helpers the panels call on GameObjects: finding a descendant by name, copying an object, and
 * setting the sprite, size, visibility, colour or alpha of its UI graphics.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UtilExtend
{
    public static class GameObjectPanelExtend
    {
        /// <summary>
        /// The first descendant of go (depth first) with that name, or null if none has it.
        /// </summary>
        public static GameObject getChildByName(GameObject go, string name)
        {
            // Each child's whole subtree is searched before its next sibling, so with a repeated
            // name the copy met first in child order wins, even over a shallower one under a later
            // sibling.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.name == name) return child;
                GameObject found = getChildByName(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public static T clone<T>(T obj) where T : Object
        {
            return Object.Instantiate(obj);
        }

        public static void setSpriteWithoutChangeSize(GameObject go, Sprite sprite)
        {
            // go must carry an Image; GetComponent gives null otherwise and the assignment throws.
            go.GetComponent<Image>().sprite = sprite;
        }

        public static void setSprite(GameObject go, Sprite sprite, bool nativeSize)
        {
            setSpriteWithoutChangeSize(go, sprite);
            if (nativeSize) go.GetComponent<Image>().SetNativeSize();
        }

        public static void setVisible(GameObject go, bool visible)
        {
            go.SetActive(visible);
        }

        public static void setColor(GameObject go, Color color)
        {
            go.GetComponent<Graphic>().color = color;
        }

        /// <summary>
        /// Every Graphic under go, go's own and hidden ones included.
        /// </summary>
        public static void setColorAll(GameObject go, Color color)
        {
            foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>(true))
            {
                graphic.color = color;
            }
        }

        public static void setAlphaAll(GameObject go, float alpha)
        {
            foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>(true))
            {
                // Color is a struct, so the copy is changed and written back; only alpha changes,
                // and red, green and blue stay as they were.
                Color color = graphic.color;
                color.a = alpha;
                graphic.color = color;
            }
        }
    }
}
