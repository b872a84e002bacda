-- Banco de cada cliente: hosts, managers, grupos, lembretes, notas, logs e informacoes das maquinas.
CREATE TABLE cad_usuario (
    id serial PRIMARY KEY,
    assinatura text,
    descricao text,
    nome text,
    senha text,
    grupo text,
    id_cadgrupo integer NOT NULL DEFAULT 0,
    tipo_adm boolean NOT NULL DEFAULT false,
    data_instalacao text,
    id_cadcliente integer NOT NULL,
    email_cliente text,
    senha_cliente text,
    habilitado boolean NOT NULL DEFAULT true,
    dataonline text,
    ippublico text,
    versao text,
    anotacao text,
    anotacao_manutencao text,
    anotacao_pendencias text,
    comunicado text,
    dataleituracomunicado text
);

CREATE TABLE cad_usuario_manager (
    id serial PRIMARY KEY,
    nome text,
    senha text,
    id_cadcliente integer NOT NULL,
    email_cliente text,
    senha_cliente text,
    tipo_adm boolean NOT NULL DEFAULT false,
    habilitado boolean NOT NULL DEFAULT true,
    data_cadastro text,
    oneview_monitor boolean NOT NULL DEFAULT false,
    anotacao boolean NOT NULL DEFAULT false,
    dashboard boolean NOT NULL DEFAULT false,
    processos boolean NOT NULL DEFAULT false,
    servicos boolean NOT NULL DEFAULT false,
    reiniciapc boolean NOT NULL DEFAULT false,
    desligapc boolean NOT NULL DEFAULT false,
    ti boolean NOT NULL DEFAULT false,
    cmd boolean NOT NULL DEFAULT false,
    explorerremoto boolean NOT NULL DEFAULT false,
    logonfalhaevento boolean NOT NULL DEFAULT false,
    log boolean NOT NULL DEFAULT false,
    configura_inicia boolean NOT NULL DEFAULT false,
    configura_idcaduser integer NOT NULL DEFAULT 0,
    configura_acao text
);

CREATE TABLE cad_grupo (
    id serial PRIMARY KEY,
    descricao text,
    habilitado boolean NOT NULL DEFAULT true
);

CREATE TABLE cad_lembrete (
    id serial PRIMARY KEY,
    titulo text,
    data_execucao text,
    anotacao text,
    tipo_acao text,
    habilitado boolean NOT NULL DEFAULT true,
    id_cadusuario integer NOT NULL,
    diariamente boolean NOT NULL DEFAULT false,
    solicita_confirmacao boolean NOT NULL DEFAULT false,
    id_usermanager_criacao integer NOT NULL DEFAULT 0,
    usermanager_alteracao text,
    leitura_confirmada boolean NOT NULL DEFAULT false
);

CREATE TABLE cad_notas (
    id serial PRIMARY KEY,
    descricao text,
    data_criacao text,
    data_alteracao text,
    habilitado boolean NOT NULL DEFAULT true,
    id_cadusuario integer NOT NULL,
    id_usermanager_criacao integer NOT NULL DEFAULT 0,
    usermanager_alteracao text
);

CREATE TABLE cad_log (
    id serial PRIMARY KEY,
    descricao text,
    data_inicio text,
    data_fim text,
    tipo_acao text,
    id_cadusuario integer NOT NULL,
    id_usermanager integer NOT NULL DEFAULT 0
);

CREATE TABLE cad_informacao (
    id serial PRIMARY KEY,
    nameuser text,
    osbuildnumber text,
    osdescription text,
    osbits text,
    pontosombra text,
    nomecomputador text,
    accountsuser text,
    memoriainstalada text,
    memoriafree text,
    cpuname text,
    cputype text,
    cpulogico text,
    cpucores text,
    cpupercentage text,
    ippublico text,
    redegrupo text,
    redeiplocal text,
    redemascara text,
    redegateway text,
    redeserverdns text,
    redemacaddress text,
    idcadcliente integer NOT NULL,
    idcadusuario integer NOT NULL,
    idcountuser integer NOT NULL DEFAULT 0,
    iddiscos integer NOT NULL DEFAULT 0,
    idrestoreshadow integer NOT NULL DEFAULT 0,
    version text,
    rdpporta text,
    tipodispositivo text,
    marcadispositivo text,
    modelodispositivo text,
    anotacao text
);
