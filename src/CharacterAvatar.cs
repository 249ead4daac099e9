/*
 * Presents a character on the client. On wake it spawns a character UI under itself, and assigning
 * Character wires that character's health and owner events into the UI. Show reveals the UI and
 * runs a dissolve-in over every sprite material. Each frame, Update checks whether the character
 * is ready, toggles the ready particles and the shared ReadyAvatars set, and refreshes the attack
 * and movement labels. Health events refill the bar, rebuild the separators and spawn floating
 * numbers that drift and fade for one second.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NextGenSprites.PropertiesCollections;

public class CharacterAvatar : ClientAvatar
{
    [SerializeField]
    private ParticleSystem readyParticles = null;
    [SerializeField]
    private GameObject[] alternativeTextures = new GameObject[0];

    /// <summary>
    /// Set only through Character; Update and ForceRefreshView treat null as not yet bound.
    /// </summary>
    private CharacterData character = null;
    public CharacterData Character
    {
        get
        {
            return character;
        }

        set
        {
            // Must run after OnAwake, because this setter reaches characterUI, which OnAwake
            // creates.
            character = value;
            GetComponent<CharacterControllableBehaviour>().Character = character;
            character.Health.OnClientDamageUpdate += Health_OnClientDamageUpdate;
			character.Health.OnBonusValueUpdate += Health_OnBonusValueUpdate;

			ShowHealthbarSeparators ();

            Character.GetComponent<OwnedNetworkBehaviour>().OnOwnerChanged += CharacterAvatar_OnOwnerChanged;
            // Called once directly so the bar colour matches the current owner before any owner
            // change fires.
            CharacterAvatar_OnOwnerChanged();

            characterUI.SkillUI.characterAvatar = this;
        }
    }

    private CharacterUI characterUI = null;
    public CharacterUI CharacterUI
    {
        get
        {
            return characterUI;
        }
    }

    /// <summary>
    /// Shared by all avatars: Update adds this avatar while it is ready and removes it otherwise,
    /// and each OnAwake replaces it with a new empty set.
    /// </summary>
    public static HashSet<CharacterAvatar> ReadyAvatars { get; private set; }

	/// <summary>
	/// Runs when max health changes: it rebuilds the separators for the new maximum, then refills
	/// the bar with currentValue / currentMax.
	/// </summary>
	IEnumerator Health_OnBonusValueUpdate(float currentMax, float currentValue)
	{
		ShowHealthbarSeparators();
		UpdateCurrentHealth(currentValue, currentMax);
		yield return null;
	}

    /// <summary>
    /// Built anew on each read from the child renderers of whichever object Texture points at, so
    /// after ChangeTexture it covers the newly active sprites.
    /// </summary>
    public List<Material> Materials
    {
        get
        {
            return Texture.GetComponentsInChildren<SpriteRenderer>().Select(s => s.material).ToList();
        }
    }

    public List<SpriteRenderer> Sprites
    {
        get
        {
            return Texture.GetComponentsInChildren<SpriteRenderer>().ToList();
        }
    }

    public void ChangeTexture(int id)
    {
        // Ids at or above the array length are ignored; the current texture is hidden before the
        // chosen one is shown, so only one stays active.
        if (id >= alternativeTextures.Length) return;

        Texture.SetActive(false);
        Texture = alternativeTextures[id];
        Texture.SetActive(true);
    }

	private void ShowHealthbarSeparators()
	{
		int stepSize = 10;
		foreach (Transform child in characterUI.Separators)
			Destroy(child.gameObject);

		// One separator per started block of 10 health: health 35 gives (35 - 1) / 10 = 3, so i
		// runs 0 to 3 and four are made; health 40 gives 39 / 10 = 3, also four.
		for (int i = 0; i <= (int)(Character.Health.Value - 1) / stepSize; i++)
			Instantiate(characterUI.HealthSeparator, characterUI.Separators.transform);
		
		// Only for health that is not a multiple of 10. For health 35 the value rounds up to 40,
		// the ratio is 40 / 35 ≈ 1.143, and anchorMax.x is set to 1.143.
		if(Mathf.FloorToInt(Character.Health.Value) % stepSize != 0)
		{
			int division = (int)character.Health.Value / stepSize;
			int correctedValue = (division + 1) * stepSize;
			float ratio = correctedValue / character.Health.Value;
			// Only the fractional part of the ratio is kept: for health 5 the corrected value is
			// 10, the ratio is 2.0, decimals is 0, and anchorMax.x stays 1.
			float decimals = ratio - Mathf.Floor(ratio);

			//achtung: zeigt nur einen rest an
			characterUI.Separators.anchorMax = new Vector2(1 + decimals, 
				characterUI.Separators.anchorMax.y);
		}
	}

    private void CharacterAvatar_OnOwnerChanged()
    {
        // Green marks a character owned by the local player, red any other owner.
        if (Character.OwnerPlayer == PlayerOnline.Instance) 
            characterUI.HealthBar.color = Color.green;
        else 
            characterUI.HealthBar.color = Color.red;
    }

    /// <summary>
    /// Creates the character UI as a child at the avatar's origin, hands its skill UI to the
    /// controllable behaviour and keeps it hidden until Show.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();

        characterUI = Instantiate(PrefabContainer.Instance.characterUI, transform).GetComponent<CharacterUI>();

        characterUI.transform.localPosition = Vector2.zero;

        GetComponent<CharacterControllableBehaviour>().skillMenu = characterUI.SkillUI;
        characterUI.gameObject.SetActive(false);

        ReadyAvatars = new HashSet<CharacterAvatar>();
    }

    protected override void Show()
    {
        base.Show();

        characterUI.gameObject.SetActive(true);

        StartCoroutine(SpawnAnimation());
    }
    /// <summary>
    /// Tints every sprite material and gives it the spawn dissolve texture and glow, then lowers
    /// the blend from 1 to 0 by half of deltaTime per frame, so the fade-in takes about two
    /// seconds.
    /// </summary>
    private IEnumerator SpawnAnimation()
    {
        foreach (Material m in Materials)
        {
            m.SetVector(ShaderFields.HSBC, new Vector4(0, 0.5f, 0.5f, 0.5f));

            m.SetTexture(ShaderFields.DISSOLVE_TEXTURE, PrefabContainer.Instance.spawnDissolveTexture);
            m.SetColor(ShaderFields.DISSOLVE_COLOR, PrefabContainer.Instance.spawnDissolveGlow);
        }

        float dissolveBlend = 1;
        while (dissolveBlend > 0)
        {
            dissolveBlend = Mathf.Max(dissolveBlend - Time.deltaTime / 2, 0);

            foreach (Material m in Materials)
                m.SetFloat(ShaderFields.DISSOLVE_BLEND, dissolveBlend);

            yield return null;
        }
    }

    /// <summary>
    /// Ready means a bound character that can act, has authority and has at least one of its four
    /// skills castable when checked with a null argument.
    /// </summary>
    protected void Update()
    {
        // Is Ready
        if (character != null && character.CanAct && character.hasAuthority
            && (character.AttackSkill.IsCastable(null) || character.MovementSkill.IsCastable(null) || character.Skill1.IsCastable(null) || character.Skill2.IsCastable(null)))
        {
            if (!ReadyAvatars.Contains(this)) ReadyAvatars.Add(this);
            if (!readyParticles.isPlaying) readyParticles.Play();
        }
        // Is not ready
        else
        {
            if (ReadyAvatars.Contains(this)) ReadyAvatars.Remove(this);
            readyParticles.Stop();
        }

        if (character != null)
        {
            characterUI.DamageText.text = character.AttackSkill.Damage.ToString();
            // The attack label and background drop to half brightness while the attack skill is
            // not castable; the movement background switches from light blue to grey the same way.
            characterUI.DamageText.color = character.AttackSkill.IsCastable(null) ? Color.white : new Color(0.5f, 0.5f, 0.5f);
            characterUI.DamageBackground.color = character.AttackSkill.IsCastable(null) ? Color.white : new Color(0.5f, 0.5f, 0.5f);

            characterUI.MovementBackground.color = character.MovementSkill.IsCastable(null) ? new Color(0, 0.7529412f, 1) : Color.grey;
            characterUI.MovementText.text = character.MovementSkill.Cost.ToString();
        }

        // Charge character to front in 3D space (not as absolut as setting sorting layer on other avatars (e.g. obstacle))
        transform.position = new Vector3(transform.position.x, transform.position.y, -1);
    }

    /// <summary>
    /// A missing character destroys the avatar, while a character without a Field leaves the
    /// position and health display unchanged.
    /// </summary>
    protected override void ForceRefreshView()
    {
        if (Character == null)
        {
            Destroy(gameObject);
            return;
        }
        // Field null handling
        if (Character.Field == null)
        {
            return;
        }

        transform.position = Character.Field.transform.position;
        UpdateCurrentHealth(Character.Health.CurrentValue, Character.Health.Value);
    }

    /// <summary>
    /// Refills the bar with amount as the current value, then queues one number per non-zero part
    /// in a fixed order: physical red, magical magenta, true white, healing green. Yielding on
    /// ShowHealthText keeps this coroutine alive until those texts are destroyed.
    /// </summary>
    private IEnumerator Health_OnClientDamageUpdate(int amount, int physicalDamage, int magicalDamage, int trueDamage, int healing)
    {
        UpdateCurrentHealth(amount, Character.Health.Value);

        List<HealthTextData> data = new List<HealthTextData>();
        if (physicalDamage != 0) data.Add(new HealthTextData(Color.red, physicalDamage));
        if (magicalDamage != 0) data.Add(new HealthTextData(Color.magenta, magicalDamage));
        if (trueDamage != 0) data.Add(new HealthTextData(Color.white, trueDamage));
        if (healing != 0) data.Add(new HealthTextData(Color.green, healing));

        yield return StartCoroutine(ShowHealthText(data));
    }

    private void UpdateCurrentHealth(float currentValue, float maxValue)
    {
        // For 35 of 40 health the bar fills to 0.875, and the label truncates the current value
        // toward zero.
        characterUI.HealthBar.fillAmount = currentValue / maxValue;
        characterUI.HealthText.text = ((int)currentValue).ToString();
    }

    private struct HealthTextData
    {
        public Color color;
        public int amount;

        public HealthTextData(Color color, int amount)
        {
            this.color = color;
            this.amount = amount;
        }
    }

    private IEnumerator ShowHealthText(List<HealthTextData> data)
    {
        Vector2 position = Vector2.zero;
        List<Text> texts = new List<Text>();
        for (int i = 0; i < data.Count; i++)
        {
            Text text = Instantiate(PrefabContainer.Instance.healthText, characterUI.transform).GetComponent<Text>();
            texts.Add(text);
            text.rectTransform.localPosition = position;
            text.color = data[i].color;
            // Integer division: amounts below 50 keep scale 1, 50 to 99 give 2, and 100 gives 3.
            text.transform.localScale = Vector3.one * (Mathf.Abs(data[i].amount) / 50 + 1); // e.g. 50 = factor

            text.text = data[i].amount.ToString();

            // The texts start stacked downward from the UI origin, 0.5 units apart.
            position.y -= 0.5f;
        }

        float timeLeft = 1;
        float lerp = 0;
        while (timeLeft > 0)
        {
            yield return null;

            // Each frame y restarts at lerp, which moves toward 1 by the fraction deltaTime. The
            // first text sits at lerp with alpha 1 - lerp, and each later text is 0.5 lower with
            // alpha 0.5 higher, so the top number fades first.
            lerp = Mathf.Lerp(lerp, 1, Time.deltaTime);
            position.y = lerp;

            foreach (Text t in texts)
            {
                Color c = t.color;
                c.a = 1 - position.y;
                t.rectTransform.localPosition = position;
                t.color = c;

                position.y -= 0.5f;
            }

            timeLeft -= Time.deltaTime;
        }

        foreach (Text t in texts)
            Destroy(t.gameObject);
    }
}
