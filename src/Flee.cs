/*
 * Runs an Animal's flee state. On entry it picks a random level-0 node in the animal's region as
 * the target, starts movement with a looping run or wounded-walk animation, and installs an object
 * adjustor over all listed animals. Notify plays hit reactions for BeAttack and switches to Stun
 * for HitByWeapon. Update returns to Idle once movement stops, restores the loop late in a hit
 * reaction, and removes the animal at its target node.
 */
using System;
using System.Collections;
using UnityEngine;

public class Flee : FSMState<Animal>
{
    /// <summary>
    /// Set by BeAttack; Update uses it to restore the looping animation near the end of the hit
    /// reaction clip.
    /// </summary>
    private bool isHitReacting;
    /// <summary>
    /// Guards the exit in Update so Messager and the factory are called once per entry.
    /// </summary>
    private bool hasExited;

    public Flee(Animal animal)
    {
        this.Owner = animal;
    }

    /// <summary>
    /// Given to the object adjustor as its collision callback; it ignores every collision.
    /// </summary>
    private void CollisionEvent(Animal self, Animal other, VectorXZ direction)
    {
    }

    public override void Enter(int fromState)
    {
        this.isHitReacting = false;
        Node[] levelNodes = Singleton<NodeManager>.Instance.GetLevelNodes(this.Owner.RegionIndex, 0);
        // An empty node array throws here, since Random.Range(0, 0) gives 0.
        Node node = levelNodes[UnityEngine.Random.Range(0, levelNodes.Length)];
        // IsWounded pairs mode 2 with WoundWalk, and otherwise mode 0 with Run. Keep these pairs
        // matched.
        if (this.Owner.IsWounded)
        {
            // If AnimGo fails toward the chosen node, it is retried with 0 in place of the node.
            if (!this.Owner.AnimGo(this.Owner.RegionIndex, 2, node))
            {
                this.Owner.AnimGo(this.Owner.RegionIndex, 2, 0);
            }
        }
        else if (!this.Owner.AnimGo(this.Owner.RegionIndex, 0, node))
        {
            this.Owner.AnimGo(this.Owner.RegionIndex, 0, 0);
        }
        // Only slot 1 is filled; the adjustor's radius is twice the owner's Radius, so 1.5 gives
        // 3.
        Adjustor[] adjustors = new Adjustor[3];
        adjustors[0] = null;
        ObjectAdjustor objectAdjustor = new ObjectAdjustor(this.Owner.Radius * 2f, ListedUnity<Animal>.List);
        objectAdjustor.SetOnCollision(new Action<Animal, Animal, VectorXZ>(this.CollisionEvent));
        adjustors[1] = objectAdjustor;
        adjustors[2] = null;
        this.Owner.SetAdjustor(adjustors);
        this.Owner.IsRunning = true;
        // Coming from Attack, the crossfade is shorter and CurrentSpeed is taken from RunSpeed.
        if (fromState == (int)Animal.AnimalState.Attack)
        {
            this.Owner.PlayAnim(!this.Owner.IsWounded ? AnimationType.Run : AnimationType.WoundWalk, WrapMode.Loop, 0.2f);
            this.Owner.CurrentSpeed = this.Owner.RunSpeed;
        }
        else
        {
            this.Owner.PlayAnim(!this.Owner.IsWounded ? AnimationType.Run : AnimationType.WoundWalk, WrapMode.Loop, 0.3f);
        }
        this.hasExited = false;
    }

    public override void Enter(int fromState, params object[] args)
    {
        // A mode of 1 only re-applies movement parameters and animation; any other value restarts
        // the flee with args[1] as a VectorXZ direction.
        int mode = (int) args[0];
        if (mode == 1)
        {
            if (this.Owner.IsWounded)
            {
                this.Owner.SettingMovePar(2);
            }
            else
            {
                this.Owner.SettingMovePar(0);
            }
            this.Owner.PlayAnim(!this.Owner.IsWounded ? AnimationType.Run : AnimationType.WoundWalk, WrapMode.Loop, 0.3f);
        }
        else
        {
            this.isHitReacting = false;
            VectorXZ direction = (VectorXZ)args[1];
            Node[] levelNodes = Singleton<NodeManager>.Instance.GetLevelNodes(this.Owner.RegionIndex, 0);
            Node node = levelNodes[UnityEngine.Random.Range(0, levelNodes.Length)];
            // The direction goes along with the node here, and no retry without the node is made.
            this.Owner.AnimGo(this.Owner.RegionIndex, this.Owner.IsWounded ? 2 : 0, node, direction);
            Adjustor[] adjustors = new Adjustor[3];
            adjustors[0] = null;
            ObjectAdjustor objectAdjustor = new ObjectAdjustor(this.Owner.Radius * 2f, ListedUnity<Animal>.List);
            objectAdjustor.SetOnCollision(new Action<Animal, Animal, VectorXZ>(this.CollisionEvent));
            adjustors[1] = objectAdjustor;
            adjustors[2] = null;
            this.Owner.SetAdjustor(adjustors);
            this.Owner.IsRunning = true;
            this.Owner.PlayAnim(!this.Owner.IsWounded ? AnimationType.Run : AnimationType.WoundWalk, WrapMode.Loop, 0.3f);
            this.hasExited = false;
        }
    }

    public override void Exit(int toState)
    {
        // Marks movement stopped whenever the flee state is left.
        this.Owner.IsMoveStopped = true;
    }

    private bool isFront()
    {
        Vector3 position = SingletonUnity<PlayerCamera>.Instance.transform.position;
        return (Vector3.Dot(this.Owner.Position - position, this.Owner.transform.forward) > 0f);
    }

    public override void Notify(int message, params object[] args)
    {
        if (message == (int)Animal.MessageID.BeAttack)
        {
            this.isHitReacting = true;
            // A running animal with IsWounded set switches to mode 2 movement as well as the
            // wounded animation.
            if (this.Owner.AnimType != AnimationType.Run)
            {
                // Any animation other than Run, such as WoundWalk, gets the wounded-walk hit
                // reaction.
                this.Owner.PlayAnim(AnimationType.WoundedWalkHitReact);
            }
            else if (this.Owner.IsWounded)
            {
                this.Owner.PlayAnim(AnimationType.RunHitToWounded);
                this.Owner.SettingMovePar(2);
            }
            else
            {
                this.Owner.PlayAnim(AnimationType.RunToHitReactToRun);
            }
        }
        else if (message == (int)Animal.MessageID.HitByWeapon)
        {
            this.SetState((int)Animal.AnimalState.Stun);
        }
    }

    private IEnumerator NotifyOtherIdleFlee()
    {
        yield return new WaitForSeconds(3.5f);
        if (this.Owner.IsLiveTarget && !this.Owner.IsFleeing)
        {
            this.Owner.Flee(0, VectorXZ.zero);
        }
    }

    public override void Update()
    {
        // This check does not return, so the rest of Update still runs in the same frame after
        // SetState.
        if ((this.Owner.IsBraking && (this.Owner.CurrentSpeed == 0f)) || this.Owner.IsMoveStopped)
        {
            this.SetState((int)Animal.AnimalState.Idle);
        }
        // Past 0.8, 80% of the hit reaction clip has played; the loop then resumes with a 0.2
        // crossfade.
        if (this.isHitReacting && (this.Owner.AnimState.normalizedTime > 0.8f))
        {
            if (this.Owner.IsWounded)
            {
                this.Owner.PlayAnim(AnimationType.WoundWalk, WrapMode.Loop, 0.2f);
            }
            else
            {
                this.Owner.PlayAnim(AnimationType.Run, WrapMode.Loop, 0.2f);
            }
            this.isHitReacting = false;
        }
        // ContainInside gets the position and a 0.6 tolerance; hasExited blocks a second exit in
        // later frames.
        if (((this.Owner.TargetNode != null) && this.Owner.TargetNode.ContainInside((VectorXZ)this.Owner.Position, 0.6f)) && !this.hasExited)
        {
            this.hasExited = true;
            this.Owner.SetNode(null);
            Messager.onAnimalExited(this.Owner);
            Singleton<AnimalFactroy>.Instance.DestroyAnimal(this.Owner);
        }
    }
}
