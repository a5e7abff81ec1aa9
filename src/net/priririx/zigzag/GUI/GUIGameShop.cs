/*
 * Runs the shop scene: a preview character stands on a road while the player browses map templates
 * with the left and right buttons, buying or selecting them through GameResourcesManager. Start
 * builds the preview character, then applies the map template, whose title and button states
 * replace those set for the character. Update keeps the ground under the character and scrolls its
 * texture, and LateUpdate moves road sections ahead as the character nears the frontmost one.
 * Dragging turns the follow camera, and total-money changes update the money label.
 */
using net.priririx.Lang;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace net.priririx.zigzag.GUI
{
    public class GUIGameShop : MonoBehaviour
    {
        /// <summary>
        /// Pool of road sections reused in LateUpdate; each needs a child 0 with a Renderer, which
        /// receives the road material.
        /// </summary>
        public Transform[] roadObjects;
        public Transform groundObject;
        /// <summary>
        /// The frontmost road section; LateUpdate moves the rearmost section past it and then
        /// points this field at the moved one.
        /// </summary>
        public Transform nextRoadSection;

        [SerializeField]
        FollowCamera followCamera;

        [SerializeField]
        [Header("UI")]
        Text titleWindowLabel;
        [SerializeField]
        Button leftButton;
        [SerializeField]
        Button rightButton;

        [SerializeField]
        GameObject buyButton;
        [SerializeField]
        Text buyButtonText;
        [SerializeField]
        GameObject notBuyButton;
        [SerializeField]
        Text notBuyButtonText;
        [SerializeField]
        GameObject selectButton;
        [SerializeField]
        Text alreadySelectedText;
        [SerializeField]
        Text totalMoneyText;

        #region private
        /// <summary>
        /// Preview characters keyed by player template index, created once and reused so that
        /// switching back does not instantiate again.
        /// </summary>
        Dictionary<int, GameObject> shopTemplates;

        /// <summary>
        /// Indices being browsed, copied from the selected ids on enable; the manager's selected
        /// map id changes only through ClickSelectButton.
        /// </summary>
        int currentPlayerTemplateIndex;
        int currentGameTemplateIndex;

        /// <summary>
        /// Where the preview character is placed: the zero vector on the first ChangePlayerTemplate
        /// call, then the new character's position.
        /// </summary>
        Vector3 playerPos;
        Vector3 playerPrevPos;

        int index;
        GameObject currPlayer;
        float prevPositionX;
        /// <summary>
        /// False until the first drag event after a pointer release, so that event only records a
        /// starting X instead of turning the camera by a jump.
        /// </summary>
        bool isPointerDown;
        #endregion
        /// <summary>
        /// Unity calls OnEnable before the first Start, so these indices are already set when Start
        /// uses them.
        /// </summary>
        void OnEnable()
        {
            currentPlayerTemplateIndex = GameResourcesManager.Instance.CurrentPlayerTemplateId;
            currentGameTemplateIndex = GameResourcesManager.Instance.CurrentGameTemplateId;

            totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString();

            GameResourcesManager.Instance.OnChangeTotalMoney += GameResourcesManager_OnChangeTotalMoney;
        }
        void OnDisable()
        {
            if (!GameResourcesManager.IsNull)
            {
                GameResourcesManager.Instance.OnChangeTotalMoney -= GameResourcesManager_OnChangeTotalMoney;
            }
        }
        // Use this for initialization
        void Start()
        {
            // The dictionary must exist before ChangePlayerTemplate reads and fills it. playerPos
            // is then taken from the new character, and ChangeGameTemplate runs last, so the map
            // title and map buttons are what stay on screen.
            shopTemplates = new Dictionary<int, GameObject>();
            ChangePlayerTemplate();
            playerPos = playerPrevPos = currPlayer.transform.position;
            ChangeGameTemplate();
        }
        // Update is called once per frame
        void Update()
        {
            if (groundObject)
            {
                playerPos = currPlayer.transform.position;
                groundObject.position = new Vector3(playerPos.x, groundObject.position.y, playerPos.z);
                // The texture offset follows the character at -0.4 per unit; e.g. x 5 and z 10
                // give an offset of (-2, -4), so the texture shifts as the ground mesh moves with
                // the character.
                groundObject.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-0.4f * playerPos.x, -0.4f * playerPos.z);
                playerPrevPos = playerPos;
            }
        }

        void LateUpdate()
        {
            if (currPlayer)
            {
                // When the frontmost section is under 20 units ahead in z, the section with the
                // smallest z below it is moved 2 units past the front. Example: front at 30,
                // character at 12, rearmost at 10, so the rearmost moves to 32. If no section lies
                // behind the front, nothing moves.
                if (nextRoadSection.position.z - currPlayer.transform.position.z < 20)
                {
                    Transform next = null;
                    float minDistance = nextRoadSection.position.z;
                    for (int road = 0; road < roadObjects.Length; road++)
                    {
                        if (roadObjects[road].position.z < minDistance)
                        {
                            minDistance = roadObjects[road].position.z;
                            next = roadObjects[road];
                        }
                    }
                    if (next != null)
                    {
                        Vector3 newPos = nextRoadSection.transform.position;
                        newPos.z = newPos.z + 2;
                        next.transform.position = newPos;
                        next.gameObject.SetActive(true);
                        nextRoadSection = next;
                    }
                }
            }
        }
        /// <summary>
        /// Applies the browsed map's name, ground and road materials and camera colour, then sets
        /// which of buy, not-enough-money, select and already-selected is shown.
        /// </summary>
        void ChangeGameTemplate()
        {
            titleWindowLabel.text = LanguageManager.Instance.GetText("Maps", GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].name);
            groundObject.GetComponent<Renderer>().sharedMaterial = GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].groundMaterial;
            followCamera.GetComponent<Camera>().backgroundColor = GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].backgroundColor;
            for (int road = 0; road < roadObjects.Length; road++)
            {
                roadObjects[road].GetChild(0).GetComponent<Renderer>().sharedMaterial = GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].roadMaterial;
            }

            // A bought map shows Select unless it is already the selected one. An unbought map
            // shows the active buy button when money covers the cost, e.g. 500 money for a cost of
            // 500, and the inactive button with the same label at 300 money.
            if (GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].isBuy)
            {
                buyButton.SetActive(false);
                notBuyButton.SetActive(false);
                if (GameResourcesManager.Instance.CurrentGameTemplateId == currentGameTemplateIndex)
                {
                    selectButton.SetActive(false);
                    alreadySelectedText.gameObject.SetActive(true);
                }
                else
                {
                    selectButton.SetActive(true);
                    alreadySelectedText.gameObject.SetActive(false);
                }
            }
            else
            {
                selectButton.SetActive(false);
                alreadySelectedText.gameObject.SetActive(false);
                if (GameResourcesManager.Instance.TotalMoney - GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].cost >= 0)
                {
                    buyButton.SetActive(true);
                    buyButtonText.text = LanguageManager.Instance.GetText("Global", "Buy") + System.Environment.NewLine + "$" + GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].cost.ToString();
                    notBuyButton.SetActive(false);
                }
                else
                {
                    buyButton.SetActive(false);
                    notBuyButton.SetActive(true);
                    notBuyButtonText.text = LanguageManager.Instance.GetText("Global", "Buy") + System.Environment.NewLine + "$" + GameResourcesManager.Instance.GameTemplates[currentGameTemplateIndex].cost.ToString();
                }
            }
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides every cached preview, reuses or creates the one for the current index, moves it to
        /// playerPos, and at the end points the camera at it.
        /// </summary>
        void ChangePlayerTemplate()
        {
            DisableAllShopTemplates();
            if (!shopTemplates.ContainsKey(currentPlayerTemplateIndex))
            {
                GameObject clone = Instantiate(GameResourcesManager.Instance.PlayerTemplates[currentPlayerTemplateIndex].templatePlayer);
                clone.transform.position = playerPos;
                shopTemplates.Add(currentPlayerTemplateIndex, clone);
                currPlayer = clone;
            }
            else
            {
                currPlayer = shopTemplates[currentPlayerTemplateIndex];
            }
            titleWindowLabel.text = LanguageManager.Instance.GetText("Characters", GameResourcesManager.Instance.PlayerTemplates[currentPlayerTemplateIndex].name);

            currPlayer.transform.position = playerPos;
            currPlayer.SetActive(true);

            // Same button rules as for maps, checked against the player template's bought flag,
            // its cost and the selected player id.
            if (GameResourcesManager.Instance.PlayerTemplates[currentPlayerTemplateIndex].isBuy)
            {
                buyButton.SetActive(false);
                notBuyButton.SetActive(false);
                if (GameResourcesManager.Instance.CurrentPlayerTemplateId == currentPlayerTemplateIndex)
                {
                    selectButton.SetActive(false);
                    alreadySelectedText.gameObject.SetActive(true);
                }
                else
                {
                    selectButton.SetActive(true);
                    alreadySelectedText.gameObject.SetActive(false);
                }
            }
            else
            {
                selectButton.SetActive(false);
                alreadySelectedText.gameObject.SetActive(false);
                if (GameResourcesManager.Instance.TotalMoney - GameResourcesManager.Instance.PlayerTemplates[currentPlayerTemplateIndex].cost >= 0)
                {
                    buyButton.SetActive(true);
                    buyButtonText.text = LanguageManager.Instance.GetText("Global", "Buy") + System.Environment.NewLine + "$" + GameResourcesManager.Instance.PlayerTemplates[currentPlayerTemplateIndex].cost.ToString();
                    notBuyButton.SetActive(false);
                }
                else
                {
                    buyButton.SetActive(false);
                    notBuyButton.SetActive(true);
                    notBuyButtonText.text = LanguageManager.Instance.GetText("Global", "Buy") + System.Environment.NewLine + "$" + GameResourcesManager.Instance.PlayerTemplates[currentPlayerTemplateIndex].cost.ToString();
                }
            }
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
            followCamera.target = currPlayer.transform;
        }

        void DisableAllShopTemplates()
        {
            foreach (var template in shopTemplates)
            {
                template.Value.SetActive(false);
            }
        }

        /// <summary>
        /// Wraps below zero to the last map, e.g. with 4 maps index 0 becomes 3; the add method
        /// below wraps 3 back to 0.
        /// </summary>
        void SubCurrentIndexGameTemplate()
        {
            currentGameTemplateIndex--;
            if (currentGameTemplateIndex < 0)
            {
                currentGameTemplateIndex = GameResourcesManager.Instance.GameTemplates.Length - 1;
            }
        }
        void AddCurrentIndexGameTemplate()
        {
            currentGameTemplateIndex++;
            if (currentGameTemplateIndex > GameResourcesManager.Instance.GameTemplates.Length - 1)
            {
                currentGameTemplateIndex = 0;
            }
        }

        public void SwapLeft()
        {
            SubCurrentIndexGameTemplate();
            ChangeGameTemplate();
        }

        public void SwapRight()
        {
            AddCurrentIndexGameTemplate();
            ChangeGameTemplate();
        }
        /// <summary>
        /// Turns the camera by one tenth of the horizontal pointer movement since the last drag
        /// event, e.g. X going from 100 to 140 passes 4.
        /// </summary>
        public void CharacterDrag(BaseEventData eventData)
        {
            PointerEventData pointerData = (PointerEventData)eventData;
            if (isPointerDown)
            {
                var x = pointerData.position.x - prevPositionX;
                followCamera.SetCurMouseX(x * 0.1f);
            }
            prevPositionX = pointerData.position.x;
            isPointerDown = true;
        }
        public void PointerDown(BaseEventData eventData)
        {
        }
        public void PointerUp(BaseEventData eventData)
        {
            isPointerDown = false;
        }

        /// <summary>
        /// The view is refreshed only when the purchase call returns true, which moves the buttons
        /// to Select.
        /// </summary>
        public void ClickBuyButton()
        {
            if (GameResourcesManager.Instance.BuyGameTemplate(currentGameTemplateIndex))
            {
                ChangeGameTemplate();
            }
        }
        /// <summary>
        /// Marks the browsed map as selected, so the refresh shows the already-selected text.
        /// </summary>
        public void ClickSelectButton()
        {
            GameResourcesManager.Instance.CurrentGameTemplateId = currentGameTemplateIndex;
            ChangeGameTemplate();
        }
        void GameResourcesManager_OnChangeTotalMoney(int value)
        {
            totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString();
        }
        /// <summary>
        /// The game process is switched to Menu before the StartMenu scene is loaded.
        /// </summary>
        public void ClickToMainMenu()
        {
            GameResourcesManager.Instance.ChangeGameProcess(GameProcess.Menu);
            SceneManager.LoadScene("StartMenu");
        }
    }
}
