/*
 * Animates a shot bird falling: it starts from a given velocity, then each frame spins, slows by
 * drag, falls under gravity and moves until a short downward ray hits ground, where it lands and
 * plays an impact animation. Five seconds after entry the bird is destroyed, landed or not.
 */
using UnityEngine;

public class BirdDie : FSMState<Animal> {
    private bool landed;
    private bool dropAnimStarted;
    private float enterTime;
    private float spinSpeed;
    private RaycastHit groundHit;
    private Vector3 velocity;
    private float gravity = 15f;
    private int groundLayerMask = 2048;
    private Vector3 drag = new Vector3(1.5f, 1f, 1.5f);
    private Vector3 spinAxis = Vector3.down;

    public BirdDie(Animal animal) {
        Owner = animal;
    }

    public override void Enter(int stateId, params object[] args) {
        velocity = (Vector3)args[0];
        enterTime = Time.time;
        // Range(-2, 2) yields -2 to 1 and Sign maps 0 to 1, so the spin axis points up or down
        // with equal odds.
        spinAxis = new Vector3(0f, Mathf.Sign(Random.Range(-2, 2)), 0f);
        Owner.PlayAnim(AnimationType.HitToDrop);
        spinSpeed = Random.Range(20, 35);
        dropAnimStarted = false;
        landed = false;
    }

    public override void Update() {
        if (Time.time - enterTime > 5f) {
            Singleton<AnimalFactroy>.Instance.DestroyAnimal(Owner);
        } else if (!landed) {
            if (Owner.IsAnimDone() && !dropAnimStarted) {
                dropAnimStarted = true;
                Owner.PlayAnim(AnimationType.Drop, WrapMode.Loop, 0.1f);
            }
            spinSpeed += 30f * Time.deltaTime;
            Owner.transform.Rotate(spinAxis * Time.deltaTime * spinSpeed, Space.World);
            //Scale 是相乘的关系
            velocity -= Vector3.Scale(velocity, drag * Time.deltaTime);
            velocity.y -= gravity * Time.deltaTime;
            Owner.Position += velocity * Time.deltaTime;
            if (Physics.Raycast(Owner.Position, Vector3.down, out groundHit, 1.5f, groundLayerMask)) {
                Owner.Position = groundHit.point + Vector3.up * Owner.Height * 0.5f;
                Owner.PlayAnim(AnimationType.Impact);
                landed = true;
            }
        }
    }
}
